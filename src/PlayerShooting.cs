/*
 * Fires projectiles from spawnPosition while the left mouse button is held, at most once per
 * shotDelay. The prefab is loaded from Resources at Prefabs/projectile. Each shot is instantiated,
 * given a velocity along spawnPosition's forward, and destroyed after 4 seconds.
 */
using UnityEngine;

public class PlayerShooting : MonoBehaviour
{
    public GameObject spawnPosition;
    public float shotVelocity;
    public float shotDelay;
    private GameObject projectilePrefab;
    private GameObject projectile;
    private Rigidbody rb;
    private Vector3 shotDirection;
    private bool canShoot;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        shotDirection = spawnPosition.transform.forward;
        projectilePrefab = Resources.Load<GameObject>("Prefabs/projectile");
        canShoot = true;
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // The cooldown counts only while firing is blocked. With shotDelay 0.5 at 60 fps, firing
        // is allowed again after about 31 frames.
        if(!canShoot)
        {
            timer += Time.deltaTime;
            if(timer > shotDelay)
            {
                canShoot = true;
                timer = 0.0f;
            }
        }
        if(Input.GetMouseButton(0) && canShoot)
        {
            LaunchProjectile();
            // This is cleared after launching, so the guard inside LaunchProjectile does not block
            // this shot.
            canShoot = false;
        }
    }

    public void LaunchProjectile()
    {
        // Also stops outside callers from firing during the cooldown.
        if(!canShoot)
        {
            return;
        }
        GetShotDirection();
        projectile = Instantiate(projectilePrefab, spawnPosition.transform.position, 
            Quaternion.identity);
        // The prefab needs a Rigidbody, because its velocity is set directly.
        rb = projectile.GetComponent<Rigidbody>();
        rb.velocity = shotDirection * shotVelocity;
        Destroy(projectile, 4);
    }

    private void GetShotDirection()
    {
        shotDirection = spawnPosition.transform.forward;
        shotDirection = Vector3.Normalize(shotDirection);
    }
}
