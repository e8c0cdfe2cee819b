// Stand-in for Unity's UI: the button's image.
namespace UnityEngine.UI;

public class Image : Component
{
    public Sprite sprite;
}
