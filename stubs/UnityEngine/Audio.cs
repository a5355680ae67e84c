// Stand-in for Unity's engine audio and particles (AudioSource, AudioClip, AudioListener,
// ParticleSystem), written for this project. Nothing sounds or moves: audio keeps state only.
namespace UnityEngine;

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float volume = 1f;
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

// Nothing is emitted here.
public class ParticleSystem : Component
{
    public void Play(bool withChildren = true) { }
    public void Emit(int count) { }
}
