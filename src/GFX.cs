/*
 * An effect that Setup places and activates, then releases to its pool (or deactivates) after
 * lifeTime seconds of scaled time.
 */
using UnityEngine;

public class GFX : MBehaviour
{
    public float lifeTime;

    private float life;

    void OnEnable()
    {
        life = lifeTime;
    }

    public void Setup(Vector3 position)
    {
        life = lifeTime;
        transform.position = position;
        gameObject.SetActive(true);
    }

    void Update()
    {
        life -= Time.deltaTime;
        if (life <= 0f) Release();
    }
}
