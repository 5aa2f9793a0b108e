// Helpers for the scene builders: each object is named after the field that holds it.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    static class Ui
    {
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            // Every object gets a RectTransform, even world objects like the player and the cover.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static GameObject Node(string name, Transform parent, Vector3 position)
        {
            GameObject go = Node(name, parent);
            // The position is local, which makes it a world position when there is no parent.
            go.transform.localPosition = position;
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent)
        {
            return Add<Button>(name, parent);
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            Image image = Add<Image>(name, parent, active);
            // Each image gets a blank sprite named after its object.
            image.sprite = GameAssets.Blank(name);
            return image;
        }
    }
}
