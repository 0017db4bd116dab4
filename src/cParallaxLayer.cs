/*
 * Each frame sets this object's x to the camera's x times mCameraMult, and keeps its own y.
 */
using UnityEngine;

public class cParallaxLayer : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {

        transform.position = new Vector2(cCamera.mCameraComponent.transform.position.x * mCameraMult, transform.position.y);

    }

    public float mCameraMult = 0.1f;
}
