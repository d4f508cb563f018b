using UnityEngine;

/// <summary>
/// Reports stage cleared once when its last fruit child is gone; OnEnable resets the flag when the
/// circle is reused.
/// </summary>
public class FruitHolder : MonoBehaviour
{
    public gameplay game;
    public bool status;
    // Start is called before the first frame update
    void Start()
    {
        status = false;
    }

    void OnEnable() 
    {
        status = false;
    }
    void Update()
    {
        if(transform.childCount <=0 && status==false)
        {
            status = true;
            game.Comp();
        }
    }
}
