/*
 * A pooled bullet that, on every enable, flies along its up axis at speed and returns itself to
 * the pool after lifeTime seconds. Disabling it cancels the pending return.
 */
using UnityEngine;

public class CanoeMiniEnemyBullet : MonoBehaviour
{
    public int speed = 10;
    public float lifeTime = 1;
    public int power = 1;

    void OnEnable()
    {
        GetComponent<Rigidbody2D>().velocity = transform.up.normalized * speed;
        Invoke("Die", lifeTime);
    }

    void OnDisable()
    {
        CancelInvoke("Die");
    }

    void Die()
    {
        ObjectPool.current.PoolObject(gameObject);
    }
}
