/*
 * Editor helper that rebuilds the speech bubble overlay for the first SkeletonRenderer found. It
 * empties the SpeechBubbleCanvas object, then creates one UI prefab for each skeleton bone whose
 * name marks it as a bubble or a bubble pointer. Each prefab gets a BoneAndSlotFollower pointed at
 * its bone. Bubbles also get a pivot from the name's position letter and a localization key built
 * from world, comic and the bubble number.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class SpeechBubbleGenerator : MonoBehaviour
    {
        private const string SPEECH_BUBBLE_IDENTIFIER = "Bubble";
        private const string POINTER_IDENTIFIER = "Pointer";
        private const string BODY_IDENTIFIER = "Body";
        private const string SPEECH_BUBBLE_CANVAS_IDENTIFIER = "SpeechBubbleCanvas";
        private const string LOCALIZATION_KEY_FORMAT = "world{0:d2}_comic{1:d2}_step{2:d2}";

        public GameObject[] speechBubblePrefab;
        public GameObject[] pointerPrefabs;
        public int world;
        public int comic;

        /// <summary>
        /// Maps a position letter to a pivot; a letter not listed here leaves the prefab's own
        /// pivot.
        /// </summary>
        private static readonly Dictionary<char, Vector2> achorMap = new Dictionary<char, Vector2>() {
            { 't', new Vector2(0.5f, 1f) }, //TOP
            { 'b', new Vector2(0.5f, 0f) }, //BOTTOM
            { 'l', new Vector2(0f, 0.5f) }, //LEFT
            { 'r', new Vector2(1f, 0.5f) } //RIGHT
        };

        /// <summary>
        /// [EDITOR] Generate speech bubbles based on given skeleton
        /// </summary>
        public void GenerateSpeechBubbles()
        {
            SkeletonRenderer skelRenderer = UnityEngine.Object.FindObjectOfType<SkeletonRenderer>();
            skelRenderer.Reset(); // reset skeleton data
            Debug.Log("Generate speechbubbles for " + skelRenderer);

            GameObject speechBubbleCanvas = GameObject.Find(SPEECH_BUBBLE_CANVAS_IDENTIFIER);
            if (!speechBubbleCanvas)
            {
                Debug.LogError("SPEECH BUBBLE GENERATOR: FAILED TO FIND SPEECH BUBBLE CANVAS");
                return;
            }

            UnityEngine.UI.GraphicRaycaster graphicRaycaster = speechBubbleCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            if (graphicRaycaster)
            {
                // Removed, so the canvas no longer raycasts against the generated bubbles.
                UnityEngine.Object.DestroyImmediate(graphicRaycaster);
            }

            // destroy children
            for (int i = speechBubbleCanvas.transform.childCount - 1; i >= 0; i--)
            {
                // Iterating from the last child keeps the remaining indices valid while each child
                // is destroyed.
                UnityEngine.Object.DestroyImmediate(speechBubbleCanvas.transform.GetChild(i).gameObject);
            }

            foreach (Spine.BoneData bone in skelRenderer.skeleton.Data.Bones)
            {
                string boneName = bone.Name;
                string[] nameSplit = boneName.Split('_');

                // bone names: X_Bubble_XX[_Pointer_X] or X_Bubble_XX[_Body_X][_POSITION] or X_Bubble_XX[_POSITION]
                //				POSITION = T / B / L / R				(see achorMap)
                if (nameSplit.Length >= 3 && nameSplit[1] == SPEECH_BUBBLE_IDENTIFIER)
                {
                    // The bubble number, e.g. 3 from "1_Bubble_03", becomes the step part of the
                    // localization key.
                    int speechBubbleIndex = int.Parse(nameSplit[2]);

                    // POINTER
                    if (nameSplit.Length == 5 && nameSplit[3] == POINTER_IDENTIFIER)
                    {
                        // Letters map to prefab indices, so "1_Bubble_03_Pointer_B" uses
                        // pointerPrefabs[1].
                        int pointerIndex = (nameSplit[4][0] - 'A');
                        GameObject prefab = Instantiate(pointerPrefabs[pointerIndex]);
                        prefab.transform.SetParent(speechBubbleCanvas.transform);
                        // Pointers go first among the canvas children, so bubbles created later
                        // draw over them.
                        prefab.transform.SetAsFirstSibling();
                        BoneAndSlotFollower follower = prefab.GetComponent<BoneAndSlotFollower>();
                        follower.boneName = boneName;
                    }
                    // SPEECHBUBBLE
                    else
                    {
                        int bodyIndex = 0;
                        // Without a position letter, the bubble pivots at its top.
                        char position = 't';

                        // A fourth part that isn't Body is read as the position letter, so
                        // "1_Bubble_03_R" gives body 0 with a right pivot. A four-part name ending
                        // in Pointer also lands here and reads 'p', which has no pivot.
                        if (nameSplit.Length > 3)
                        {
                            if (nameSplit[3] == BODY_IDENTIFIER)
                            {
                                // "1_Bubble_03_Body_C_L" selects speechBubblePrefab[2] with pivot
                                // (0, 0.5).
                                bodyIndex = nameSplit[4][0] - 'A';
                                if (nameSplit.Length > 5)
                                {
                                    position = char.ToLower(nameSplit[5][0]);
                                }
                            }
                            else
                            {
                                position = char.ToLower(nameSplit[3][0]);
                            }
                        }

                        GameObject prefab = Instantiate(speechBubblePrefab[bodyIndex]);

                        prefab.transform.SetParent(speechBubbleCanvas.transform);
                        BoneAndSlotFollower follower = prefab.GetComponent<BoneAndSlotFollower>();
                        follower.boneName = boneName;
                        RectTransform rect = prefab.GetComponent<RectTransform>();
                        Vector2 anchorVector;
                        if (achorMap.TryGetValue(position, out anchorVector))
                        {
                            rect.pivot = anchorVector;
                        }
                        // World 2, comic 5 and bubble 3 give the key "world02_comic05_step03".
                        ComicLocalizerV1 localizer = prefab.GetComponent<ComicLocalizerV1>();

                        // local key
                        localizer.localizationKey = string.Format(LOCALIZATION_KEY_FORMAT, world, comic, speechBubbleIndex);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Drops the bubble array reference, while each pointer slot is set to null in place.
            speechBubblePrefab = null;
            for (int i = 0, length = pointerPrefabs.Length; i < length; i++)
            {
                pointerPrefabs[i] = null;
            }
        }
    }
}
