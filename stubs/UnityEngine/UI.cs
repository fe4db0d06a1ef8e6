// Stand-in for the Unity engine (not Unity's code): UI graphics and pointer events.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys every object of the loaded scene, as leaving it would; the example and the
        /// tests call it before building the scene again.
        /// </summary>
        public static void UnloadScene()
        {
            foreach (GameObject gameObject in EngineLoop.s_GameObjects.ToArray())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }
        }
    }
}
