/*
 * Spawns NumberOfNPC objects at the world origin, each showing a yellow "@" at font size 96.
 * SpawnType 0 uses TextMeshPro components; any other value uses Unity TextMesh with TheFont.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        /// <summary>
        /// A value of zero or less spawns nothing.
        /// </summary>
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            // All objects share the same position, so they render stacked on one another.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro floatingText = go.AddComponent<TextMeshPro>();
                    floatingText.alignment= TextAlignmentOptions.Center;
                    floatingText.fontSize = 96;
                    floatingText.text = "@";
                    // Color32(255, 255, 0, 255) is opaque yellow.
                    floatingText.color = new Color32(255, 255, 0, 255);


                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh floatingText = go.AddComponent<TextMesh>();
                    // This branch needs TheFont to be assigned, and every TextMesh renderer is
                    // given the font's material as its shared material.
                    floatingText.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    floatingText.font = TheFont;

                    floatingText.anchor = TextAnchor.MiddleCenter;
                    floatingText.fontSize = 96;
                    floatingText.color = new Color32(255, 255, 0, 255);
                    floatingText.text = "@";

                }
            }
        }
    }
}
