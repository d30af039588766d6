using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game menu; MissionBlock holds one mission list per EnumNameModelBirds, in its order.
/// </summary>
public class MenuController : MonoBehaviour
{
    public List<GameObject> MissionBlock;
}
