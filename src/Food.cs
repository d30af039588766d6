using System;
using UnityEngine;

/// <summary>
/// Something the player can eat or drink in reach: its values go into the player's stats.
/// </summary>
public class Food : Mono3DBehaviour, IInterractable
{
    public string[] task_keys;
    public FoodType TypeOfFood;
    public StatValuePair[] values;
    public bool enable_to_eat = true;
    public ObjectInterractableType obj_interractable_type;

    public event Action<Food> OnEat;

    public void Eated()
    {
        if (OnEat != null) OnEat(this);
    }

    public virtual InterractableType interractale_type
    {
        get { return InterractableType.Food; }
    }

    public MonoBehaviour GetMB()
    {
        return this;
    }
}
