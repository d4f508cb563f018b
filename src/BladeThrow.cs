/*
 * Throws the blade with an impulse on a tap, then after 0.6 s snaps it back to its start position,
 * freezes it and reports a miss to gameplay if no fruit was hit during the flight. A trigger with
 * a Fruit-tagged collider destroys the fruit, plays the hit sound and shows the shared Splash
 * object for 1.2 s. The splash flag keeps those splash timers from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BladeThrow : MonoBehaviour
{
    [SerializeField]
    private Vector2 throwForce;
    private Rigidbody2D rb;
    private BoxCollider2D weaponcollider;
    /// <summary>
    /// Set by a fruit hit during the flight and cleared when EnableWeapon runs, so each throw is
    /// judged on its own.
    /// </summary>
    private bool isHitted = false;
    /// <summary>
    /// Start position captured in Start; every throw returns here.
    /// </summary>
    private Vector3 mypos;
    public AudioClip hit;
    public AudioSource audio;
    public gameplay game;
    bool splash =false;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        weaponcollider = GetComponent<BoxCollider2D>();
    }
    // Start is called before the first frame update
    void Start()
    {
        mypos = transform.position;
        if (game == null)
            game = FindObjectOfType<gameplay>(); 
    }
    void playsound()
    {
        audio.PlayOneShot(hit,1);
    }
    // Update is called once per frame
    bool isActive = true;
    IEnumerator EnableWeapon()
    {
        yield return new WaitForSeconds(0.6f);
        transform.position = mypos;
        // Freezing marks the blade as ready again, since Update only throws while constraints
        // differ from None.
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
        if(!isHitted)
        {
            // A throw that hit no fruit ends the level through gameplay.Failed.
            game.Failed();
        }
        else
        {
            isHitted = false;
        }
        StopCoroutine(EnableWeapon());
    }
    
    void Update()
    {
        if((Input.GetMouseButtonDown(0)) && isActive == true && rb.constraints != RigidbodyConstraints2D.None)
        { 
         
                rb.constraints = RigidbodyConstraints2D.None;
                // The vertical force is fixed at 2000 on every throw, overriding the serialized y;
                // only the serialized x is kept.
                throwForce.y = 2000;
                isActive = false;
                rb.AddForce(throwForce, ForceMode2D.Impulse);
            

        }
        // isActive is set back to true in the same frame as the throw; a tap during the 0.6 s
        // flight is ignored as the blade is unfrozen until it returns.
        if(isActive==false)
        {
            StartCoroutine(EnableWeapon());
            isActive = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActive == false)
            return;
        if (collision.tag.Equals("Fruit"))
        {
            Destroy(collision.gameObject);

            isHitted = true; 
           
            playsound();
            // A second hit within 1.2 s starts no new timer, so the Splash object stays on for one
            // full period from the first hit.
            if (!splash)
            {
                game.Splash.SetActive(true);
                splash = true;
                StartCoroutine(splash_effect());
            }
        }
    }
    IEnumerator splash_effect()
    {
        yield return new WaitForSeconds(1.2f);
        game.Splash.SetActive(false);
        splash = false;
        StopCoroutine(splash_effect());
    }
}
