/*
 * Checks two of DataHelper's fixed conversions: production time scales into seconds, and the
 * storage each material or product kind takes up. The assembly attribute below holds for every
 * test class in this assembly, not only this one.
 */
using Xunit;

// The game's engine stand-in keeps one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataHelperTests
{
	[Fact]
	public void ScaledTimeConvertsEachScaleToSeconds()
	{
		// Each scale is a multiplier on seconds: 2 hours is 2 × 3600 = 7200, 1.5 minutes is 1.5 ×
		// 60 = 90, 1 day is 86400, and seconds pass through unchanged.
		Assert.Equal(7200f, DataHelper.GetScaledTime(2, ProductionTimeScale.hours));
		Assert.Equal(90f, DataHelper.GetScaledTime(1.5f, ProductionTimeScale.minutes));
		Assert.Equal(86400f, DataHelper.GetScaledTime(1, ProductionTimeScale.days));
		Assert.Equal(4f, DataHelper.GetScaledTime(4, ProductionTimeScale.seconds));
	}

	[Fact]
	public void StorageWeighsMaterialsAndProductsByKind()
	{
		// Storage depends on the kind: hide takes 5 and a flint scraper 0.25, while wood and a
		// hide bag take 0.
		Assert.Equal(5f, DataHelper.GetStorageForMaterial(ResourceMaterial.hide));
		Assert.Equal(0f, DataHelper.GetStorageForMaterial(ResourceMaterial.wood));
		Assert.Equal(0.25f, DataHelper.GetStorageForProducts(ProductsType.flint_scraper));
		Assert.Equal(0f, DataHelper.GetStorageForProducts(ProductsType.hide_bag));
	}
}
