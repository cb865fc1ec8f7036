/*
 * Each frame, places one particle on each of CrossMechanic's two stars. Both are stretched along
 * their local y axis in step with the distance between the stars and turned so that axis lies
 * along the line between them.
 */
using UnityEngine;

public class UpdateGravityParticle : MonoBehaviour {

    public GameObject particle1;
    public GameObject particle2;
    
    void Start()
    {
        
    }

    void Update()
    {
        Vector3 star1p = GetComponent<CrossMechanic>().star1.transform.position;
        Vector3 star2p = GetComponent<CrossMechanic>().star2.transform.position;

        // z is set to 0 so the particles sit on the 2D plane whatever the stars' z is.
        particle1.transform.position = new Vector3(star1p.x, star1p.y, 0f);
        particle2.transform.position = new Vector3(star2p.x, star2p.y, 0f);
        float distance = Vector3.Magnitude(star2p - star1p);
        // For example, stars 4.6 apart give a y scale of 4.6 / 2 / 2.3 = 1.
        particle1.transform.localScale = new Vector3(1f, distance / 2 / 2.3f, 1f);
        particle2.transform.localScale = new Vector3(1f, distance / 2 / 2.3f, 1f);
        // This is the angle of the direction from star2 to star1. Adding 90 points each particle's
        // local up axis from star1 toward star2: star1 at (0,0) and star2 at (2,0) give 180, a
        // rotation of 270, and local up facing +x.
        float angle = Mathf.Atan2(star1p.y - star2p.y, star1p.x - star2p.x) * Mathf.Rad2Deg;
        particle1.transform.eulerAngles = new Vector3(0f, 0f, angle + 90);
        particle2.transform.eulerAngles = new Vector3(0f, 0f, angle + 90);


    }
}
