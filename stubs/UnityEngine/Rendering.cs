// Stand-in for Unity's engine rendering types (textures, sprites, materials, renderers), written
// for this project. Nothing is drawn: renderers keep their state, textures keep RGBA pixels, and
// Texture2D.EncodeToPNG writes a real PNG of its pixels.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine;

public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
public enum RenderTextureFormat { ARGB32 = 0 }

public class Texture : Object
{
    // RGBA bytes, rows from the bottom up (Unity's pixel order).
    [NonSerialized] internal byte[] pixels = new byte[0];
    public int width { get; protected set; }
    public int height { get; protected set; }

    protected void Allocate(int w, int h)
    {
        width = w;
        height = h;
        pixels = new byte[Math.Max(0, w * h * 4)];
        Fill(255, 255, 255, 255);
    }

    internal void Fill(byte r, byte g, byte b, byte a)
    {
        for (int i = 0; i + 3 < pixels.Length; i += 4)
        {
            pixels[i] = r; pixels[i + 1] = g; pixels[i + 2] = b; pixels[i + 3] = a;
        }
    }
}

public class Texture2D : Texture
{
    public TextureFormat format { get; }

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
    {
        format = textureFormat;
        Allocate(width, height);
    }

    // Copies a block of RenderTexture.active (the screen, blank white, when none is active).
    public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
    {
        RenderTexture src = RenderTexture.active;
        int sw = src != null ? src.width : Screen.width, sh = src != null ? src.height : Screen.height;
        for (int y = 0; y < (int)source.height; y++)
            for (int x = 0; x < (int)source.width; x++)
            {
                int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                if (sx < 0 || sy < 0 || sx >= sw || sy >= sh || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                int d = (dy * width + dx) * 4;
                if (src == null) { pixels[d] = pixels[d + 1] = pixels[d + 2] = pixels[d + 3] = 255; continue; }
                Array.Copy(src.pixels, (sy * sw + sx) * 4, pixels, d, 4);
            }
    }

    // Pixels live in memory only; there is no GPU copy to update.
    public void Apply() { }

    // A real PNG: 8-bit RGB for RGB24 textures, RGBA otherwise, top row first.
    public byte[] EncodeToPNG()
    {
        bool rgb = format == TextureFormat.RGB24;
        var raw = new MemoryStream();
        for (int y = height - 1; y >= 0; y--)
        {
            raw.WriteByte(0); // filter: none
            for (int x = 0; x < width; x++) raw.Write(pixels, (y * width + x) * 4, rgb ? 3 : 4);
        }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
        var ihdr = new byte[13];
        BinaryPrimitives.WriteUInt32BigEndian(ihdr, (uint)width);
        BinaryPrimitives.WriteUInt32BigEndian(ihdr.AsSpan(4), (uint)height);
        ihdr[8] = 8;
        ihdr[9] = (byte)(rgb ? 2 : 6);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    // Length, type, data and the CRC-32 of type and data.
    static void Chunk(MemoryStream s, string type, byte[] data)
    {
        var buf = new byte[data.Length + 12];
        BinaryPrimitives.WriteUInt32BigEndian(buf, (uint)data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
        data.CopyTo(buf, 8);
        uint c = 0xFFFFFFFFu;
        for (int i = 4; i < data.Length + 8; i++)
        {
            c ^= buf[i];
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        }
        BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(data.Length + 8), ~c);
        s.Write(buf);
    }
}

public class RenderTexture : Texture
{
    public static RenderTexture active;
    public bool useMipMap;
    public int antiAliasing = 1;
    public int depth;
    public RenderTextureFormat format;

    public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
    {
        this.depth = depth;
        this.format = format;
        Allocate(width, height);
    }
}

public class Sprite : Object
{
    public Texture2D texture;
}

public class Font : Object
{
    public Font() { }
    public Font(string name) { this.name = name; }
}

public class Material : Object
{
    public Color color = Color.white;
    public Texture mainTexture;

    public Material() { }
    public Material(Material source)
    {
        name = source.name;
        color = source.color;
        mainTexture = source.mainTexture;
    }
}

public class Renderer : Component
{
    public bool enabled { get; set; } = true;
    Material m_Material;
    [NonSerialized] bool ownsMaterial;

    // The first read of material makes this renderer its own copy, as Unity does.
    public Material material
    {
        get
        {
            if (!ownsMaterial)
            {
                m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material();
                ownsMaterial = true;
            }
            return m_Material;
        }
        set { m_Material = value; ownsMaterial = true; }
    }
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class MeshRenderer : Renderer { }
