/*
 * Radar dot that wraps an Image and a RectTransform. The color and size setters do nothing until
 * Init has fetched those components.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]

public class RadarMark : MonoBehaviour
{
    private Image img;
    public RectTransform trans;

    public Color color
    {
        set
        {
            if (img)
            {
                img.color = value;
            }
        }
    }

    public float Size
    {
        // The mark is square, so a value of 5 gives 5×5.
        set { if (trans) trans.sizeDelta = Vector2.one * value; }
    }

    public void Init(Transform parent, float size)
    {
        img = GetComponent<Image>();
        trans = GetComponent<RectTransform>();
        trans.SetParent(parent);
        // Resets the scale after parenting so the mark isn't shrunk or grown by the parent's
        // scale.
        trans.localScale = Vector3.one;
        Size = size;  
    }
   
}
