using UnityEngine;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void SafeLongKeepsItsValueThroughArithmeticAndItsOffset()
	{
		var a = new SafeLong(1500);
		var b = new SafeLong(250);

		Assert.Equal(1750, (a + b).Value);
		Assert.Equal(1250, (a - b).Value);
		Assert.Equal(375000, (a * b).Value);
		Assert.True(a == new SafeLong(1500));
		Assert.True(a.Equals(1500L));
		Assert.True(new SafeLong(7).Equals(7));
		Assert.False(a.Equals(null));
	}

	[Fact]
	public void SerializableDictionaryRoundTripsThroughItsKeysAndValues()
	{
		var stats = new LifetimeStatSerializableDictionary { [GameStatType.ITEMS_SOLD] = 12, [GameStatType.ITEMS_BOUGHT] = 3 };

		string json = JsonUtility.ToJson(stats);
		var loaded = JsonUtility.FromJson<LifetimeStatSerializableDictionary>(json);

		Assert.Contains("\"keys\"", json);
		Assert.Equal(2, loaded.Count);
		Assert.Equal(12, loaded[GameStatType.ITEMS_SOLD]);
		Assert.Equal(3, loaded[GameStatType.ITEMS_BOUGHT]);
	}
}
