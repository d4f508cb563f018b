// Stand-in for Unity's vectors, 2D physics components, audio and UI components, as far as the game uses them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public enum RigidbodyConstraints2D { None = 0, FreezePosition = 3 }

    // Only impulses are used: AddForce adds force / mass to the velocity at once.
    public enum ForceMode2D { Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        internal List<Collider2D> touching = new();

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
    }

    public abstract class Collider2D : Component
    {
        internal abstract Vector2 extent { get; }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // Boxes stay axis-aligned however their object is turned, while Unity turns a box
            // collider with its transform.
            return Math.Abs(a.x - b.x) < (extent.x + other.extent.x) / 2 && Math.Abs(a.y - b.y) < (extent.y + other.extent.y) / 2;
        }
    }

    // An axis-aligned box of its size, centred on its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extent => size;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>
        /// The volume scale is ignored, and the clip's name is printed instead of played.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("[sound] " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}
