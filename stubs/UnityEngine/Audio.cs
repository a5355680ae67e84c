// Stand-in for Unity's engine audio and particles (AudioSource, AudioClip, AudioListener,
// ParticleSystem), written for this project. Nothing sounds or moves: they keep state only.
namespace UnityEngine;

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public void Pause() => isPlaying = false;
}

public static class AudioListener
{
    public static bool pause;
    public static float volume = 1f;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    // Particles emitted by Emit.
    public int particleCount { get; private set; }

    public void Play(bool withChildren = true) => isPlaying = true;
    public void Stop(bool withChildren = true) => isPlaying = false;
    public void Pause(bool withChildren = true) => isPlaying = false;
    public void Emit(int count) => particleCount += count;
}
