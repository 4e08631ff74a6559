// Stand-in for Coffee.UIExtensions, whose UI particle component draws particle effects on a canvas.
// Nothing is drawn here; the namespace is what the scripts import.
namespace Coffee.UIExtensions
{
    public class UIParticle : UnityEngine.MonoBehaviour { }
}
