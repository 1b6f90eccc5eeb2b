// Stand-in for TextMeshPro: a label that keeps its text. No drawing.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text { get; set; }
	}
}
