using UnityEngine;

public class ProjectileScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Collision callback; currently no reaction on hit.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {

    }
}
