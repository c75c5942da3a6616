/*
 * Wraps a List in a serializable object so it can be written as JSON and read back through ToList.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Serialization<T> {
    [SerializeField]
    private List<T> target;
    public List<T> ToList() { return target; }

    public Serialization(List<T> target) {
        this.target = target;
    }
}
