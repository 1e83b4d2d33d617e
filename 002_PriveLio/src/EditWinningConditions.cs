/*
 * The level editor's panel of winning conditions and its presets: the piece lists a creator
 * glass panel can hand out (regenPieceConvertProbability, each the PieceInfo of a
 * CreatorPieceGlassPanel.Info) and the one chosen last.
 */
using System;
using System.Linq;
using UnityEngine;

public class EditWinningConditions : MonoBehaviour
{
	[Serializable]
	public class ConvertProbability
	{
		public int[] prob;
	}

	[Serializable]
	public class Presets
	{
		public ConvertProbability[] regenPieceConvertProbability = new ConvertProbability[0];
		public int regenPieceConvertProbabilityIdx;
	}

	public Presets Preset = new Presets();

	/// <summary>
	/// The number of the preset holding that list. A list no preset holds (a loaded level's own)
	/// becomes a new preset, so the glass panel keeps it.
	/// </summary>
	public int GetRegenPieceConvertProbabilityIdx(int[] prob)
	{
		ConvertProbability[] presets = Preset.regenPieceConvertProbability;
		int idx = Array.FindIndex(presets, p => p.prob != null && prob != null && p.prob.SequenceEqual(prob));
		if (idx < 0)
		{
			ConvertProbability added = new ConvertProbability();
			added.prob = prob;
			Preset.regenPieceConvertProbability = presets.Concat(new[] { added }).ToArray();
			idx = presets.Length;
		}
		return idx;
	}
}
