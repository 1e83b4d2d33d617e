/*
 * Stand-in for TextMesh Pro's 3D text component (TMPro.TextMeshPro): its text, font size and colour,
 * with no font or mesh; it says what it would draw for the Player's `show`.
 */
using UnityEngine;
using UnityEngine.Hosting;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour, IShowable
	{
		[SerializeField]
		private string m_text = "";
		[SerializeField]
		private float m_fontSize = 36f;
		[SerializeField]
		private Color m_color = Color.white;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public string Show()
		{
			return "text \"" + m_text.Replace("\n", "\\n") + "\"" + (m_color != Color.white ? " " + m_color : string.Empty);
		}
	}
}
