/*
 * RaycastDetector casts a 200-unit ray along its right axis every frame against the Hitbox layer
 * and stretches a laser sprite up to the first hit. When that hit carries a RaycastDetectable, the
 * sprite turns dark red, the detectable raises its own event with its object, and the detector
 * raises OnSomethingDetected. Otherwise the sprite uses LaserColor.
 */
using UnityEngine;
using UnityEngine.Events;


    public class RaycastDetectable : MonoBehaviour
    {
        public PrisonGlobals.UnityEvent_GameObject OnDetectedByDetector;

    public void Detected(RaycastDetector _detector)
    {
       OnDetectedByDetector.Invoke(this.gameObject);
    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

    public class RaycastDetector : MonoBehaviour
    {

        
        [Header("Laser pieces")]
        public GameObject laserMiddle;


        /// <summary>
        /// Created from laserMiddle on the first Update and made a child at the detector's origin;
        /// it is created again if it is destroyed.
        /// </summary>
        GameObject middle;

        public Color LaserColor;

  public UnityEvent OnSomethingDetected;



    // Update is called once per frame
    void Update()
    {
        if (middle == null)
        {
            middle = Instantiate(laserMiddle);
            middle.transform.parent = transform;

            middle.transform.localPosition = Vector2.zero;
            middle.transform.localRotation = Quaternion.identity;

        }

        float maxLaserDistance = 200f;        
        float laserDistance = maxLaserDistance;
        int raycastMask = LayerMask.GetMask(new string[] { "Hitbox" });

        ContactFilter2D f = new ContactFilter2D();
        f.SetLayerMask(raycastMask);

        RaycastHit2D[] raycastHits = new RaycastHit2D[2];

        Vector2 rayDirection = transform.right;

        Physics2D.Raycast(transform.position, rayDirection, f, raycastHits, maxLaserDistance);

        // Only the nearest hit matters; the second array slot is not used.
        RaycastHit2D hit = raycastHits[0];

        if (hit.collider != null)
        {

            // Detection repeats every frame while the object stays in the beam, so both events
            // fire once per frame.
            if (hit.collider.GetComponent<RaycastDetectable>() != null)
            {
                Debug.Log("ALERT!!");

                middle.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0, 0, 0.5f);

                hit.collider.GetComponent<RaycastDetectable>().Detected(this);
                OnSomethingDetected.Invoke();
            }
            else
            {
                middle.GetComponent<SpriteRenderer>().color = LaserColor;
            }
            laserDistance = Vector2.Distance(hit.point, transform.position);
        }
        else
        {

            middle.GetComponent<SpriteRenderer>().color = LaserColor;

        }

        // Scaling by the distance and centring at half of it makes a sprite one unit long at scale
        // 1 span from the detector to the hit; a hit at 10 units gives scale 10 and centre 5.
        middle.transform.localScale = new Vector3(laserDistance, middle.transform.localScale.y, middle.transform.localScale.z);

        middle.transform.localPosition = new Vector2(laserDistance / 2, 0f);
        middle.transform.localRotation = Quaternion.identity;
    }



}
