// Replacement for the outside script RandomFromDistribution: random draws that
// follow a distribution, written from its callers, on UnityEngine.Random.
using System;
using System.Collections.Generic;
using System.Linq;

public static class RandomFromDistribution
{
	/// <summary>The share of a normal distribution that falls inside the range asked for.</summary>
	public enum ConfidenceLevel_e { _60, _80, _90, _95, _98, _99, _998, _999 }

	// half the range in standard deviations, per confidence level
	private static readonly float[] Z_SCORES = { 0.8416f, 1.2816f, 1.6449f, 1.96f, 2.3263f, 2.5758f, 3.0902f, 3.2905f };

	/// <summary>The index of a choice, drawn with a probability proportional to its weight.</summary>
	public static int RandomChoiceFollowingDistribution(List<float> probabilities)
	{
		float total = probabilities.Sum();
		float draw = UnityEngine.Random.value * total;
		for (int i = 0; i < probabilities.Count; i++) {
			if (probabilities[i] > 0f && draw <= probabilities[i]) {
				return i;
			}
			draw -= probabilities[i];
		}
		return probabilities.FindLastIndex(p => p > 0f);
	}

	/// <summary>A normal draw centred in [min, max], whose spread puts the confidence level's share inside the range; draws outside are drawn again.</summary>
	public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidenceLevel)
	{
		float mean = (min + max) / 2f;
		float sigma = (max - min) / 2f / Z_SCORES[(int)confidenceLevel];
		if (sigma <= 0f) {
			return mean;
		}
		float value;
		do {
			float u1 = 1f - UnityEngine.Random.Range(0f, 0.9999999f);
			float u2 = UnityEngine.Random.value;
			value = mean + sigma * (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
		} while (value < min || value > max);
		return value;
	}
}
