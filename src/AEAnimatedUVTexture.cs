using UnityEngine;

public class AEAnimatedUVTexture : MonoBehaviour 
{
	 [SerializeField]
     public int uvAnimationTileX = 512; //Here you can place the number of columns of your sheet.
     [SerializeField]
     public int uvAnimationTileY = 196; //Here you can place the number of rows of your sheet.
     [SerializeField]
     public int speed = -10;

     private float framesPerSecond = 30f; //Here you can place the speed of your animation
     
     void Update()
     {           
         
         int index = (int)(Time.time * framesPerSecond); //You obtain the index of the UV animation     
         // Wraps the frame count so the index stays below tileX * tileY (512 * 196 = 100352 with
         // the defaults).
         index = index % (uvAnimationTileX * uvAnimationTileY); //We repeat the same UV animation when we reach the end 
         
         //Size of every tile
         Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / 1);

         //horizontal index
         int uIndex = index % uvAnimationTileX;

         // speed scales and signs the shift. With -10 and 512 columns, each frame moves the offset
         // by -10/512.
         Vector2 offset = new Vector2(uIndex * size.x * speed, 0);

         GetComponent<LineRenderer>().material.SetTextureOffset ("_MainTex", offset);

     }
}
