// Stand-in for the Unity engine (UnityEngine.UIElements): a UIDocument whose tree is read from a
// .uxml file, with only the elements and members src/ calls.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class UIDocument : MonoBehaviour
    {
        private VisualElement root;

        public VisualTreeAsset visualTreeAsset { get; set; }

        public VisualElement rootVisualElement => root ??= visualTreeAsset?.CloneTree();
    }

    public class VisualTreeAsset : Object
    {
        private readonly XElement uxml;

        // The host's part: importing the .uxml file.
        public VisualTreeAsset(string path) => uxml = XElement.Load(path);

        public VisualElement CloneTree() => Build(uxml);

        private static VisualElement Build(XElement element)
        {
            // Any tag but Label becomes a plain VisualElement here, while Unity builds the type
            // each tag names.
            var built = element.Name.LocalName == "Label" ? new Label() : new VisualElement();
            built.name = (string)element.Attribute("name");
            foreach (var child in element.Elements()) built.Add(Build(child));
            return built;
        }
    }

    public class VisualElement
    {
        private readonly List<VisualElement> children = new();
        private readonly List<string> classes = new();

        public string name { get; set; }

        public InlineStyle style { get; } = new();

        public void Add(VisualElement child) => children.Add(child);

        public IEnumerable<VisualElement> Children() => children;

        /// <summary>
        /// This stub adds a class again on each call, while Unity's AddToClassList keeps each name
        /// once.
        /// </summary>
        public void AddToClassList(string className) => classes.Add(className);

        public IEnumerable<string> GetClasses() => classes;

        // Searches this element's subtree, itself included.
        public T Q<T>(string name) where T : VisualElement
        {
            if (this is T found && this.name == name) return found;
            return children.Select(child => child.Q<T>(name)).FirstOrDefault(match => match != null);
        }
    }

    public class InlineStyle
    {
        public StyleBackground backgroundImage { get; set; }
    }

    public class Label : VisualElement
    {
        public string text { get; set; }
    }

    public readonly struct StyleBackground
    {
        public StyleBackground(Texture2D texture) => this.texture = texture;

        public Texture2D texture { get; }

        // StyleKeyword.None: no background image.
        public static implicit operator StyleBackground(StyleKeyword keyword) => default;
    }

    public enum StyleKeyword
    {
        None,
    }
}
