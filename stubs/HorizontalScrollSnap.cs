// Stand-in for the UI Extensions package's HorizontalScrollSnap: a paged scroll view. A new page is
// taken at once; the scroll settles one frame later.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public bool _settled = true;

        public int CurrentPage { get; private set; }

        public void GoToScreen(int screenIndex)
        {
            CurrentPage = screenIndex;
            _settled = false;
        }

        void Update() => _settled = true;
    }
}
