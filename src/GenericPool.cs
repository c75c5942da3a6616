/*
 * Recycles instances of one prefab. Place reuses a queued object when one is free, re-enabling and
 * moving it, or else instantiates a new one tied to this pool; Init runs in both cases. Return
 * deactivates an object and queues it for the next Place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GenericPool : MonoBehaviour
{
    [SerializeField] private PoolableObject PooledObject;
    private static readonly Quaternion NoRotation = Quaternion.Euler(0, 0, 0);
    private const int PoolSize = 5;

    /// <summary>
    /// PoolSize is only the queue's starting capacity, not a limit; the queue grows as more objects
    /// are returned.
    /// </summary>
    private readonly Queue<PoolableObject> _pool = new Queue<PoolableObject>(PoolSize);

    public T Place<T>(Vector2 position) where T : PoolableObject
    {
        return (T) Place(position);
    }

    public PoolableObject Place(Vector2 position)
    {
        PoolableObject obj;

        if (_pool.Count > 0)
        {
            obj = _pool.Dequeue();

            obj.gameObject.SetActive(true);
            obj.transform.position = position;
            obj.Init();
        }
        else
        {
            obj = Instantiate(PooledObject, position, PooledObject.transform.rotation);
            obj.Pool = this;
            obj.Init();
        }

        return obj;
    }

    public void Return(PoolableObject obj)
    {
        obj.gameObject.SetActive(false);
        _pool.Enqueue(obj);
    }
}
