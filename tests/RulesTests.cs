using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void NumbersAreShortenedWithUnits()
	{
		var t = new SLongUnitTransform();
		t.init(SLongUnitTransform.TransformType.ThreeAndDot);
		Assert.Equal("999", t.Transform("999"));
		Assert.Equal("1.2M", t.Transform("1234567"));
		Assert.Equal("123.4K", t.Transform("123456"));
		Assert.Equal("1000000", t.GetUnitIntFormat("M"));
		Assert.Equal("1", t.GetUnitIntFormat("?"));
		t.init(SLongUnitTransform.TransformType.Six);
		Assert.Equal("12,345", t.Transform("12345"));
		Assert.Equal("1,234K", t.Transform("1234567"));
		Assert.Equal("123,456K", t.Transform("123456789"));
		Assert.Equal(4.09, t.GetLog10("12345"), 2);
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Assert.Equal(4.09, t.GetLog10("12345"), 2); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void SavedCollectionsReadBack()
	{
		Player.Reset();
		Application.persistentDataPath = data;
		UtilsTableData.SaveDatas("dic", new Dictionary<int, long> { { 1, 5 }, { 2, 7000000000 } });
		Assert.Equal(new Dictionary<int, long> { { 1, 5 }, { 2, 7000000000 } }, UtilsTableData.GetIntLongDatasFromCache("dic"));
		UtilsTableData.SaveDatas("list", new List<int> { 3, 8 });
		Assert.Equal(new List<int> { 3, 8 }, UtilsTableData.GetIntListFromCache("list"));
		PlayerPrefs.SetString("bad", "x,1|2,y|3|");
		Assert.Equal(new Dictionary<int, int> { { 0, 1 }, { 2, 0 } }, UtilsTableData.GetIntIntDatasFromCache("bad"));
		Assert.Empty(UtilsTableData.GetStringStringDatasFromCache("missing"));
		Assert.Empty(UtilsTableData.GetIntListFromCache(null));
	}
}
