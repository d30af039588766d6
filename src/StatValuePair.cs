/*
 * One stat paired with an integer amount, such as hunger 40.
 */
using System;

[Serializable]
public class StatValuePair
{
    public StatType type;
    public int value;
}
