using UnityEngine;

/// <summary>
/// Representation of outline with texture
/// </summary>
[System.Serializable]
public struct Point
{
    public float x, y, z, w;

    /// <summary>
    /// Use to Create Point from Vector2.
    /// </summary>
    public Point(Vector2 v) : this(new Vector4(v.x, v.y, 0, 0))
    {
    }

    /// <summary>
    /// Use to Create Point from Vector3.
    /// </summary>
    public Point(Vector3 v) : this(new Vector4(v.x, v.y, v.z, 0))
    {
    }

    /// <summary>
    /// Use to Create Point from two floats.
    /// </summary>
    public Point(float x, float y) : this(x, y, 0, 0)
    {
    }


    /// <summary>
    /// Use to Create Point from three floats.
    /// </summary>
    public Point(float x, float y, float z) : this(x, y, z, 0)
    {
    }

    /// <summary>
    /// Use to Create Point from Vector4.
    /// </summary>
    public Point(Vector4 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
        w = v.w;
    }

    /// <summary>
    /// Use to Create Point from four floats.
    /// </summary>
    public Point(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// A Point expressed as a Vector2.
    /// </summary>
    public Vector2 Vector2
    {
        // Each conversion returns a new vector and drops the extra components.
        get
        {
            return new Vector2(x, y);
        }
    }

    /// <summary>
    /// A Point expressed as a Vector3.
    /// </summary>
    public Vector3 Vector3
    {
        get
        {
            return new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// A Point expressed as a Vector4.
    /// </summary>
    public Vector4 Vector4
    {
        get
        {
            return new Vector4(x, y, z, w);
        }
    }

}
