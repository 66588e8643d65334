using UnityEngine;

/// <summary>
/// Holds a distance and speed but nothing reads them, so it has no effect.
/// </summary>
public class AnimaJT : MonoBehaviour
{
    private float moveY = 60;
    private float moveSpeed = 1;

    // Update is called once per frame
    void Update()
    {
        
    }
}
