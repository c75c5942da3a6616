/*
 * Base for pooled objects; its Destroy returns the object to its pool instead of destroying it.
 */
using UnityEngine;

public abstract class PoolableObject : MonoBehaviour
{
    public GenericPool Pool { private get; set; }

    protected void Destroy(Object obj)
    {
        ReturnToPool();
    }

    protected void ReturnToPool()
    {
        Pool.Return(this);
    }

    public abstract void Init();
}
