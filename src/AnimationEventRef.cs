/*
 * Lets animation events call delegates by index. Init stores the actions, and fixed parameterless
 * Method1 to Method6 invoke entries 0 to 5. _methods shows the bound method names in the
 * inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationEventRef : MonoBehaviour {

    List<Action> MethodsToCall;

    [Header("Names of referred methods")]
    public string[] _methods;

    public void Init(Action[] methods) {
        MethodsToCall = new List<Action>();
        MethodsToCall.AddRange(methods);

        _methods = new string[methods.Length];

        for (var i = 0; i < methods.Length; i++)
        {
            _methods[i] = methods[i].Method.Name;
        }
    }

    /// <summary>
    /// A call past the registered count does nothing, but MethodsToCall stays null until Init runs.
    /// </summary>
    public void Method1() { if (MethodsToCall.Count >= 1)MethodsToCall[0].Invoke(); }
    public void Method2() { if (MethodsToCall.Count >= 2)MethodsToCall[1].Invoke(); }
    public void Method3() { if (MethodsToCall.Count >= 3)MethodsToCall[2].Invoke(); }
    public void Method4() { if (MethodsToCall.Count >= 4)MethodsToCall[3].Invoke(); }
    public void Method5() { if (MethodsToCall.Count >= 5)MethodsToCall[4].Invoke(); }
    public void Method6() { if (MethodsToCall.Count >= 6)MethodsToCall[5].Invoke(); }
}
