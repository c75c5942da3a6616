/*
 * Holds an int array in a public field, so a plain JSON object can carry the whole list.
 */
using UnityEngine;

public class ItemList {
    public int[] itemList;
}
