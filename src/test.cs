/*
 * Gives its Rigidbody2D a single push on start: 100 units upward and 100 units to the right.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 100);
        this.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 100);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
