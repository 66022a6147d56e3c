/*
 * Orders Transforms by name; non-Transform arguments throw on the cast.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameObjectNameComparer : IComparer {
    int IComparer.Compare( object a, object b ) {
        return((Transform)a).name.CompareTo(((Transform)b).name);
    }   
}
