/*
 * The game's random numbers, from one generator whose seed a game records, and conversions of
 * screen lengths into a camera's world lengths.
 */
using System;
using UnityEngine;

namespace SeltaVex
{
	public static class BMTool
	{
		// Taken from the engine's generator, so a seeded run repeats.
		static int seed = UnityEngine.Random.Range(0, int.MaxValue);
		static System.Random random = new System.Random(seed);

		public static int Seed
		{
			get { return seed; }
		}

		/// <summary>
		/// A number from min up to max, max left out.
		/// </summary>
		public static int Rand(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>
		/// An index drawn by the weights given, or -1 when they add up to nothing.
		/// </summary>
		public static int RandByWeight(int[] weights)
		{
			int sum = 0;
			foreach (int weight in weights)
			{
				sum += weight;
			}
			if (sum <= 0) return -1;
			int pick = Rand(0, sum);
			int index = 0;
			while ((pick -= weights[index]) >= 0)
			{
				++index;
			}
			return index;
		}

		/// <summary>
		/// Calls body with each index from first to last, both in, in random order, until it
		/// returns false.
		/// </summary>
		public static void ExecuteForEachRandomIndex(int first, int last, Func<int, bool> body)
		{
			int[] indices = new int[Math.Max(0, last - first + 1)];
			for (int i = 0; i < indices.Length; ++i)
			{
				indices[i] = first + i;
			}
			for (int i = indices.Length - 1; i > 0; --i)
			{
				int j = Rand(0, i + 1);
				int t = indices[i]; indices[i] = indices[j]; indices[j] = t;
			}
			foreach (int index in indices)
			{
				if (!body(index)) return;
			}
		}

		public static float ConvertPixelToWorldLength(Camera cam, float pixel)
		{
			return (cam.ScreenToWorldPoint(new Vector3(0f, pixel)) - cam.ScreenToWorldPoint(Vector3.zero)).magnitude;
		}

		public static float ConvertMillimeterToWorldLength(Camera cam, float millimeter)
		{
			// A device that reports no density counts as 160 dpi, the phone baseline.
			float dpi = Screen.dpi > 0f ? Screen.dpi : 160f;
			return ConvertPixelToWorldLength(cam, millimeter / 25.4f * dpi);
		}
	}
}
