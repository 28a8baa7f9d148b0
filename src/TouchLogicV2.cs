/*
 * Turns the player transform about its vertical axis as one finger drags, and does so only while
 * the ball's esfera component does not report Muerto. Each frame CheckTouches walks the active
 * touches and stores the current index in currTouch. It passes Began, Ended and Moved to virtual
 * hooks that subclasses may override. OnTouchBegan makes that index the watched finger, and
 * OnTouchEndedAnywhere drops it.
 */
using UnityEngine;

public class TouchLogicV2 : MonoBehaviour
{
    public Transform player;
	public GameObject Bola;
	
    public float rotateSpeed = 100;
    public int invertPitch = 1;
	
    private float pitch;
    private float yaw;

    private Vector3 oRotation;
    private int currTouch;
    private int touch2Watch;

    public void Reinicia()
    {
        oRotation = player.eulerAngles;
        pitch = oRotation.x;
        yaw = oRotation.y;
    }

    void Start()
    {
        Reinicia();
    }

    public virtual void OnNoTouches()
    {

    }

    public virtual void OnTouchBegan()
    {
        touch2Watch = currTouch;
    }

    public virtual void OnTouchEnded()
    {

    }


    public virtual void OnTouchMoved()
    {
        // Yaw grows by horizontal drag in pixels times rotateSpeed, invertPitch and frame time, so
        // a negative invertPitch flips the direction. For example, 10 px at speed 100 over 0.02 s
        // adds 20 degrees.
        yaw += Input.GetTouch(touch2Watch).deltaPosition.x * this.rotateSpeed * this.invertPitch * Time.deltaTime;
        pitch = Mathf.Clamp(pitch, -80, 80);
        player.eulerAngles = new Vector3(pitch, yaw, 0f);
    }

    public virtual void OnTouchBeganAnywhere()
    {
    }

    public virtual void OnTouchEndedAnywhere()
    {
        if (currTouch == touch2Watch || Input.touches.Length <= 0)
        {
            // 32 parks the watch on an index the loop does not reach with fewer touches down, so
            // no finger steers until a new one begins.
            touch2Watch = 32;
        }
    }

    public virtual void OnTouchMovedAnywhere()
    {
    }

    public virtual void OnTouchStayedAnywhere()
    {
    }

    void Update()
    {
		if(!Bola.GetComponent<esfera>().Muerto)
			CheckTouches();
    }

    public void CheckTouches()
    {
        if (Input.touches.Length <= 0)
        {
            OnNoTouches();
            return;
        }

        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
        {
            currTouch = touchIndex;

            if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
            {
                OnTouchBegan();
            }

            if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
            {
                OnTouchEnded();
                OnTouchEndedAnywhere();
            }

            // Only the watched finger steers, once a frame.
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved && currTouch == touch2Watch)
            {
                OnTouchMoved();
            }
        }
    }
}
