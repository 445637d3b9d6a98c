// Stand-in for Unity 4's engine (UnityEngine): LayerMask and the layer names (built-in ones, user layers from 8 on first use).

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] s_Names = new string[32];
		static readonly object s_Lock = new object();

		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// A name the project never declared gets the next free user layer (8..31), so the code and the
		// prefabs agree on it within a run; -1 for an empty name or when all user layers are taken.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Lock)
			{
				for (int i = 0; i < 32; i++)
					if (s_Names[i] == layerName) return i;
				for (int i = 8; i < 32; i++)
				{
					if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
				}
				return -1;
			}
		}
	}
}
