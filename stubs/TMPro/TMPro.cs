// Stand-in for TextMesh Pro: text components keep their text and build a text info from it (one unit quad per visible character, laid out in rows, since no font is loaded).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public struct TMP_CharacterInfo
	{
		public bool isVisible;
		public int materialReferenceIndex;
		public int vertexIndex;
		public Vector3 bottomLeft, topRight;
	}

	public struct TMP_LineInfo
	{
		public int firstCharacterIndex;
		public int lastCharacterIndex;
	}

	public struct TMP_MeshInfo
	{
		public Mesh mesh;
		public Vector3[] vertices;
	}

	public class TMP_TextInfo
	{
		public int characterCount;
		public int lineCount;
		public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
		public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
		public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { vertices = new Vector3[0] } };
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		string m_text = "";
		TMP_TextInfo m_textInfo;
		public string text { get { return m_text; } set { m_text = value ?? ""; ForceMeshUpdate(); } }
		public TMP_TextInfo textInfo { get { if (m_textInfo == null) ForceMeshUpdate(); return m_textInfo; } }

		// Rebuilds the text info from the text: each line ends at its '\n', each non-blank character has 4 vertices.
		public void ForceMeshUpdate()
		{
			if (m_textInfo == null) m_textInfo = new TMP_TextInfo();
			TMP_TextInfo ti = m_textInfo;
			int n = m_text.Length, quads = 0;
			var chars = new TMP_CharacterInfo[n];
			var lines = new List<TMP_LineInfo>();
			var verts = new List<Vector3>();
			int first = 0;
			for (int i = 0; i < n; i++)
			{
				char c = m_text[i];
				bool vis = !char.IsWhiteSpace(c);
				// Each character is a unit quad: column i - first, one unit down per line.
				Vector3 bl = new Vector3(i - first, -lines.Count, 0), tr = bl + new Vector3(1, 1, 0);
				chars[i] = new TMP_CharacterInfo { isVisible = vis, vertexIndex = vis ? quads * 4 : 0, bottomLeft = bl, topRight = tr };
				if (vis) { quads++; verts.AddRange(new[] { bl, new Vector3(bl.x, tr.y, 0), tr, new Vector3(tr.x, bl.y, 0) }); }
				if (c == '\n' || i == n - 1) { lines.Add(new TMP_LineInfo { firstCharacterIndex = first, lastCharacterIndex = i }); first = i + 1; }
			}
			ti.characterCount = n;
			ti.characterInfo = chars;
			ti.lineInfo = lines.ToArray();
			ti.lineCount = lines.Count;
			Mesh mesh = ti.meshInfo[0].mesh ?? new Mesh();
			mesh.vertices = new Vector3[quads * 4];
			ti.meshInfo[0] = new TMP_MeshInfo { mesh = mesh, vertices = verts.ToArray() };
			TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
		}

		// Hands a mesh to the renderer; nothing is drawn here.
		public void UpdateGeometry(Mesh mesh, int index) { }
	}

	public class TextMeshPro : TMP_Text { }

	public class TextMeshProUGUI : TMP_Text { }

	public class FastAction<A>
	{
		readonly List<Action<A>> calls = new List<Action<A>>();
		public void Add(Action<A> rhs) { calls.Add(rhs); }
		public void Remove(Action<A> rhs) { calls.Remove(rhs); }
		public void Call(A param) { foreach (Action<A> a in calls.ToArray()) a(param); }
	}

	public static class TMPro_EventManager
	{
		public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
	}
}
