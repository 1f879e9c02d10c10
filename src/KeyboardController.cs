/*
 * Keyboard control of this object's transform: with Left Shift held, W/A/S/D move it, and without
 * it they rotate it; the minus and equals keys shrink or grow it within per-axis limits.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour{

    public float rotationSpeed = 1f;
    public float scaleSpeed = 1f;
    public float minSize = 0.2f;
    public float maxSize = 4f;
    private void Update(){
        //rotation controller
        if (Input.GetKey(KeyCode.LeftShift)){
            Vector3 translation = new Vector3();

            // Because of the else-if chains, W wins over S and A wins over D when both are held.
            if (Input.GetKey(KeyCode.W)){
                translation += new Vector3(0, 1, 0);
            } else if (Input.GetKey(KeyCode.S)){
                translation += new Vector3(0, -1, 0);
            }
            if (Input.GetKey(KeyCode.A)){
                translation += new Vector3(-1, 0, 0);
            } else if (Input.GetKey(KeyCode.D)){
                translation += new Vector3(1, 0, 0);
            }
            // Movement is one local unit per second along each pressed axis, with no speed
            // setting; W+D gives (1,1,0) per second.
            transform.localPosition += translation * Time.deltaTime;                  
        }
        else{
            Vector3 rotation = new Vector3();

            if (Input.GetKey(KeyCode.W)){
                rotation += new Vector3(0, 1, 0);
            }else if(Input.GetKey(KeyCode.S)){
                rotation += new Vector3(0, -1, 0);
            }
            if (Input.GetKey(KeyCode.A)){
                rotation += new Vector3(1, 0, 0);
            }else if (Input.GetKey(KeyCode.D)){
                rotation += new Vector3(-1, 0, 0);
            }
            // A/D turn about the up axis and W/S about the right axis, by rotationSpeed degrees
            // each frame, not scaled by deltaTime, so turning speed follows frame rate.
            transform.Rotate(Vector3.up, rotation.x * rotationSpeed);
            transform.Rotate(Vector3.right, rotation.y * rotationSpeed);
        }
        //scale controller
        if ((Input.GetKey(KeyCode.LeftShift)&&(Input.GetKey(KeyCode.Minus)))|| Input.GetKey(KeyCode.KeypadMinus)|| Input.GetKey(KeyCode.Minus)){
            Vector3 scale = transform.localScale;
            // Scaling is proportional: with scaleSpeed 1 and a 0.02 s frame, a scale of 2 becomes
            // 1.96.
            scale -= scale * (scaleSpeed * Time.deltaTime);

            scale.x = Mathf.Clamp(scale.x, minSize, maxSize);
            scale.y = Mathf.Clamp(scale.y, minSize, maxSize);
            scale.z = Mathf.Clamp(scale.z, minSize, maxSize);
            transform.localScale = scale;
        }else if ((Input.GetKey(KeyCode.LeftShift) && (Input.GetKey(KeyCode.Equals))) || Input.GetKey(KeyCode.KeypadPlus)|| Input.GetKey(KeyCode.Equals)){
            Vector3 scale = transform.localScale;
            scale += scale * (scaleSpeed * Time.deltaTime);

            scale.x = Mathf.Clamp(scale.x, minSize, maxSize);
            scale.y = Mathf.Clamp(scale.y, minSize, maxSize);
            scale.z = Mathf.Clamp(scale.z, minSize, maxSize);
            transform.localScale = scale;
        }

    }
}
