/*
 * Maps each difficulty to its starting money and number of starting items, with less of both on
 * harder levels. Any other value throws a UnityException.
 */
using UnityEngine;

public static class DifficultyLevelMethods
{
	public static long GetStartingMoney(this DifficultyLevel difficultyLevel)
	{
		switch (difficultyLevel)
		{
			case DifficultyLevel.EASY: return 5000;
			case DifficultyLevel.NORMAL: return 3000;
			case DifficultyLevel.HARD: return 2000;
			default: throw new UnityException("DifficultyLevel " + difficultyLevel + " unknown!");
		}
	}
	
	public static int GetStartingNumberOfItems(this DifficultyLevel difficultyLevel)
	{
		switch (difficultyLevel)
		{
			case DifficultyLevel.EASY: return 5;
			case DifficultyLevel.NORMAL: return 4;
			case DifficultyLevel.HARD: return 3;
			default: throw new UnityException("DifficultyLevel " + difficultyLevel + " unknown!");
		}
	}
}
