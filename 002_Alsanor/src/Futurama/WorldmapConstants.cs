/*
 * Object and camera names for the world map, plus format patterns. WORLD_NAME with 3 gives world3,
 * and WORLD_ROOT with X gives X_root. REGEX_NODE_NUMBER has no anchors, so it matches any two
 * consecutive digits, such as the 07 in a longer name.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WorldmapConstants
    {
        public const string WORLDMAP_CONTENT = "worldmap_content";
        public const string WORLDMAP_NODES = "nodes_grp";
        public const string SCENE_NODES = "Nodes";
        public const string REGEX_NODE_NUMBER = "[0-9]{2}";

        public const string WORLD_NAME = "world{0}";

        public const string WORLDMAP_CAMERA = "WorldmapCamera";
        public const string WORLDMAP_CAMERA_CONTAINER = "camera_container";
        public const string WORLDMAP_SHIP_CONTAINER = "ship_container";

        public const string WORLD_ROOT = "{0}_root";
        public const string ANIMATION_GAMEOBJECT = "{0}_animation";
        public const string PATH_ANIMATION_CLIP = "{0}_path";
    }
}
