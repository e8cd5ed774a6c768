// Stand-in for TextMeshPro (TMPro): a UI text that keeps what it shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
