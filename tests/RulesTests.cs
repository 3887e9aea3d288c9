/*
 * Checks the game's rules outside the scenes: LootTable weights, Step inverses, the range and bias
 * of StepCreator, and SaveLoad's files, judging steps by the results Saves.Apply computes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void LootTableNeverRollsAZeroWeightAndThrowsWhenAllAreZero ()
	{
		LootTable<string> table = new LootTable<string> (4);
		table.AddItem (0, "a");
		table.AddItem (1, "b");
		table.AddItem (2, "c");
		table.AddItem (3, "d");
		// Only items 1 and 3 get a weight; the loop expects the others never to be rolled.
		table.SetWeight (1, 2);
		table.SetWeight (3, 1);

		for (int i = 0; i < 300; i++)
			Assert.Contains (table.Roll (), new[] { "b", "d" });

		table.Clear ();
		// Assert.Throws needs exactly Exception, not a subtype.
		Assert.Throws<Exception> (() => table.Roll ());
	}

	[Fact]
	public void EachOperationsInverseUndoesIt ()
	{
		foreach (Step.Operation operation in Enum.GetValues<Step.Operation> ()) {
			Step inverse = new Step (3, operation).InverseStep ();
			// For example, multiply: 12 × 3 = 36, and the inverse must give back 12; 12 and 3 keep
			// division exact.
			Assert.Equal (12, Saves.Apply (Saves.Apply (12, operation, 3), inverse.operation, inverse.operandValue));
		}
	}

	[Theory]
	[InlineData (20)]
	[InlineData (50)]
	public void StepsKeepTheValueInRangeAndDivideExactly (int max)
	{
		StepCreator creator = new StepCreator ();

		for (int value = 0; value <= max; value++) {
			// Steps are random, so each start value from 0 to max is tried 100 times.
			for (int i = 0; i < 100; i++) {
				Step step = creator.CreateStep (value, max);

				if (step.operation == Step.Operation.division)
					Assert.True (step.operandValue != 0 && value % step.operandValue == 0, value + step.ToString ());

				Assert.InRange (Saves.Apply (value, step.operation, step.operandValue), 0, max);
			}
		}
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	public void ZeroAndOneMostlySubtract (int value)
	{
		StepCreator creator = new StepCreator ();
		Step.Operation[] operations = Enumerable.Range (0, 1000).Select (i => creator.CreateStep (value, 20).operation).ToArray ();

		// Over 1000 steps, subtraction must come up more often than addition.
		Assert.True (operations.Count (o => o == Step.Operation.substraction) > operations.Count (o => o == Step.Operation.summation));
	}

	[Fact]
	public void ARecordIsAFileInTheDataFolderAndAMissingOrUnreadableOneLoadsAsNull ()
	{
		Saves.Clear ();
		Assert.Null (SaveLoad.Load<Settings> ());

		SaveLoad.Save (new Settings { avatar = Settings.Avatar.Female, progression = 100 });
		Settings loaded = SaveLoad.Load<Settings> ();

		Assert.Equal (Settings.Avatar.Female, loaded.avatar);
		Assert.Equal (100, loaded.progression);

		string file = Path.Combine (Application.persistentDataPath, "Settings");
		Assert.True (File.Exists (file));

		// Text that is not JSON must load as null rather than throw.
		File.WriteAllText (file, "not json");
		Assert.Null (SaveLoad.Load<Settings> ());
	}
}
