/*
 * Stand-in for the Unity engine: the members the plugin uses, plus what a host needs to set the
 * keys of a frame and read a layer weight. A transform has no rotation, so Translate adds.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Transform
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            this.position = new Vector3(this.position.x + translation.x, this.position.y + translation.y, this.position.z + translation.z);
        }
    }

    public class GameObject
    {
        public Transform transform = new Transform();
    }

    public class Camera
    {
        public GameObject gameObject = new GameObject();
    }

    public class Animator
    {
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void SetLayerWeight(int layerIndex, float weight)
        {
            this.layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return this.layerWeights.GetValueOrDefault(layerIndex);
        }
    }

    public enum KeyCode { F5, UpArrow, DownArrow, LeftArrow, RightArrow, LeftAlt, RightAlt }

    /// <summary>
    /// Answers from the keys the host set for this frame, each both pressed and held.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }
}
