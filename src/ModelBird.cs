/*
 * Groups one bird's scene model, avatars, ally images, children and ally objects so they can be
 * shown or hidden together.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ModelBird
{
	public GameObject Model;
	public EnumNameModelBirds NameModelBirds;
	public GameObject AvatarModel;
	public GameObject AvatarModelStatic;
	public GameObject[] ImageModelAlly;
	public GameObject[] ModelChildren;
	public GameObject[] Allys;
	
	public void ActiveDeactiveModel(bool isActive)
	{
		Model.SetActive(isActive);
		AvatarModel.SetActive(isActive);
		AvatarModelStatic.SetActive(isActive);
		// Each array must be assigned, even if it is empty, because foreach over a null array
		// throws.
		foreach (var item in ImageModelAlly)
		{
			item.SetActive(isActive);
		}

		foreach (var item in ModelChildren)
		{
			item.SetActive(isActive);
		}

		foreach (var item in Allys)
		{
			item.SetActive(isActive);
		}
	}
}
