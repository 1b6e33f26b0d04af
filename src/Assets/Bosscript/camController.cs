/*
 * Keeps the camera between player and boss and zooms so both stay in view, running in LateUpdate
 * after they have moved.
 */
using UnityEngine;

public class camController: MonoBehaviour
{
   public Transform player;
   public Transform boss;
   public Camera cam;

   public Vector3 offset;
   public float smoothSpeed = 0.125f;

   public float minSize = 10f; 
   public float maxSize = 25f;

   private void Start()
   {
      if(cam == null)
      {
        cam = Camera.main;
      }
   }

   private void LateUpdate()
   {
    if(player == null || boss == null)
    {
     return;
     }
     Vector3 centerPoint = (player.position + boss.position) / 2 + offset;

     Vector3 desiredPosition = new Vector3(centerPoint.x, centerPoint.y, transform.position.z);

     // Moves a fixed fraction of the remaining gap each frame: with 0.125, a 10-unit gap closes by
     // 1.25 units.
     transform.position = Vector3.Lerp (transform.position, desiredPosition, smoothSpeed);

     AdjustCamSize();
   }

   private void AdjustCamSize()
   {
    float distance = Vector3.Distance(player.position, boss.position);
     // A distance of 30 gives size 15; a distance of 8 gives 4, which is raised to minSize 10.
     float newSize = Mathf.Clamp(distance / 2, minSize, maxSize);
    cam.orthographicSize = newSize;
   }
       
}
