/*
 * Glides the attached camera over a set time to a viewpoint chosen by index. Each viewpoint is a
 * target position plus an offset, and the camera turns to face the target. SetCameraPosition
 * restarts the glide coroutine, which works out the destination once at its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ElmeTra{

    [System.Serializable]
    public class CameraSettings   {
        public Transform lookAtTarget;
        public Vector3 offset = new Vector3(0.0f, 0.0f, -1.0f);
    }

    public class CameraNavigation : MonoBehaviour {
        public List<CameraSettings> cameras = new List<CameraSettings>();
        public CameraSettings homeCamera;
        public float seconds = 1.0f;
        public int currentIndex = -1;
        private int previousIndex;
        private Vector3 cameraTarget;
        private Vector3 cameraPosition;

        private void Awake() {
            currentIndex = -1;
        }

        public void SetCameraPosition(int index) {
            previousIndex = currentIndex;
            currentIndex = index;
            // An earlier glide is stopped, so the new one starts from where the camera is now.
            StopAllCoroutines();
            StartCoroutine(Interpolate());
        }

        private IEnumerator Interpolate() {
            // Any index outside the list selects homeCamera instead, including the -1 set in
            // Awake.
            if (currentIndex >= 0 && currentIndex < cameras.Count) {
                cameraTarget = cameras[currentIndex].lookAtTarget.position;
                cameraPosition = cameraTarget + cameras[currentIndex].offset;

            }
            else {
                cameraTarget = homeCamera.lookAtTarget.position;
                cameraPosition = cameraTarget + homeCamera.offset;
            }

            float elapsedTime = 0.0f;
            // The glide starts from wherever the camera is now, so a glide cut off midway carries
            // on from that point.
            Vector3 startingPos = transform.position;

            while (elapsedTime < seconds) {
                // Progress is the elapsed share of seconds: with seconds at 2 and 1 second gone,
                // the camera sits halfway. The target was read when the glide began, so the glide
                // does not follow a target that moves.
                transform.position = Vector3.Lerp(startingPos, cameraPosition, elapsedTime / seconds);
                transform.LookAt(cameraTarget);
                elapsedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            // The loop ends before the share reaches 1, so the exact end point is set here. With
            // seconds at zero the loop is skipped and the camera jumps straight there.
            transform.position = cameraPosition;
            transform.LookAt(cameraTarget);
        }
    }

}
