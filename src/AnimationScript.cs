using UnityEngine;

/// <summary>
/// Rotates every frame at rotationAngle scaled by rotationSpeed, in degrees per second through
/// Time.deltaTime.
/// </summary>
public class AnimationScript : MonoBehaviour
{
    public Vector3 rotationAngle;
    public float rotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotationAngle * rotationSpeed * Time.deltaTime);
    }
}
