// Plain stand-in for Unity's Visual Effect Graph (UnityEngine.VFX): an effect only records that it was played.
namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        public int playCount { get; private set; }
        public void Play() { playCount++; }
    }
}
