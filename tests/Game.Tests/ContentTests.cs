using RALNEZO;
using RALNEZO.Content.Instance;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;

namespace Game.Tests
{
	// The content model's rules that the receivers and screens rest on.
	public class ContentTests : GameTest
	{
		[Fact]
		public void TheCarBagTakesTheListFindsByGidAndDropsAResoldCar()
		{
			ReachNicknamePrompt();

			Receive(@"{""type"":172,""errorcode"":0,""context"":-1,""car"":[{""gid"":501,""id"":""car_hatch01"",""level"":2},{""gid"":502,""id"":""car_sport01"",""level"":1}]}");
			Assert.Equal(2, Bag.Vehicle.Inst.Count);
			Assert.Equal("car_hatch01", Bag.Vehicle.Inst.Get(501).stock.flyweight.ID);

			long mito = MyAccount.Inst.stock.mito;
			Receive(@"{""type"":822,""errorcode"":0,""context"":-1,""mito"":300,""cardel"":{""gid"":501}}");
			Assert.Null(Bag.Vehicle.Inst.Get(501));
			Assert.Equal(1, Bag.Vehicle.Inst.Count);
			Assert.Equal(mito + 300, MyAccount.Inst.stock.mito);
		}

		// ExpLevel's totals are 100, 300, 600, 1000 and 1500 for levels 1 to 5: a character's level is the first whose
		// total its experience has not reached, and the last level once it reaches the total before it.
		[Fact]
		public void ACharactersLevelComesFromItsExperienceUpToTheLastLevel()
		{
			ReachNicknamePrompt();

			Assert.Equal(3, RALNEZO.Content.Flyweight.LevelCap.POOL.CalcLevel(1, 599));
			Assert.Equal(4, RALNEZO.Content.Flyweight.LevelCap.POOL.CalcLevel(1, 999));
			Assert.Equal(5, RALNEZO.Content.Flyweight.LevelCap.POOL.CalcLevel(1, 1000));
			Assert.Equal(5, RALNEZO.Content.Flyweight.LevelCap.POOL.CalcLevel(1, 99999));
		}

		[Fact]
		public void AStageStaysLockedUntilItsRequiredStageIsCleared()
		{
			ReachNicknamePrompt();

			// seoul_normal requires seoul_easy; 3 (uncleared) is kept as played.
			Receive(@"{""type"":842,""errorcode"":0,""context"":-1,""stage"":[{""id"":""seoul_easy"",""state"":3},{""id"":""seoul_normal"",""state"":0}]}");
			Assert.Equal(Define.StageState.Played, Bag.NormalStage.Inst.Get("seoul_easy").stock.state);
			Assert.False(Bag.NormalStage.Inst.Get("seoul_easy").IsLocked());
			Assert.True(Bag.NormalStage.Inst.Get("seoul_normal").IsLocked());

			Receive(@"{""type"":842,""errorcode"":0,""context"":-1,""stage"":[{""id"":""seoul_easy"",""state"":2}]}");
			Assert.False(Bag.NormalStage.Inst.Get("seoul_normal").IsLocked());
		}
	}
}
