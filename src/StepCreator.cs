/*
 * Builds a random step for a value in 0..maxValue whose result stays in that range. It weights the
 * four operations by the value's divisors and size, rolls one, then picks an operand from the
 * range that keeps the result in bounds. GetDivisors fills the shared divisors list that
 * RandomizeDivisionValue reads, so it must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class StepCreator
{
	private LootTable<Step.Operation> table;

	private List<int> divisors;

	public StepCreator()
	{
		table = new LootTable<Step.Operation> (4);

		table.AddItem (0, Step.Operation.division);
		table.AddItem (1, Step.Operation.multiply);
		table.AddItem (2, Step.Operation.substraction);
		table.AddItem (3, Step.Operation.summation);

		divisors = new List<int> ();
	}

	public Step CreateStep(int value, int maxValue)
	{
		table.Clear ();

		GetDivisors (value);

		int divisionWeight = 15;
		int multiplyWeight = 15;
		int subWeight = 15;
		int sumWeight = 15;

		// Values 0 and 1 get weights 1, 1, 15 and 3, so subtraction wins three times in four.
		if (value == 0 || value == 1) {
			divisionWeight = 1;
			multiplyWeight = 1;
			sumWeight = 3;
		} else {

			// More than two divisors means a composite value: division keeps 15 against 5 for each
			// other operation, while a prime drops division to 4.
			if (divisors.Count > 2) {
				multiplyWeight = 5;
				subWeight = 5;
				sumWeight = 5;
			}
			else {
				divisionWeight = 4;
			}

			// Example: with maxValue 50, values from 8 up get multiply weight 2.
			if( value > Mathf.Sqrt(maxValue))
				multiplyWeight = 2;
			
		}

		table.SetWeight (0, divisionWeight);
		table.SetWeight (1, multiplyWeight);
		table.SetWeight (2, subWeight);
		table.SetWeight (3, sumWeight);

		Step.Operation op = table.Roll ();

		return new Step( RandomizeOperandValue(value, maxValue, op), op);
	}

	private int RandomizeOperandValue(int value, int maxValue, Step.Operation operation)
	{
		switch (operation) {
		case Step.Operation.division:
			return RandomizeDivisionValue (value, maxValue);
		case Step.Operation.multiply:
			return RandomizeMultiplyValue (value, maxValue);
		case Step.Operation.substraction:
			return RandomizeSubValue (value, maxValue);
		case Step.Operation.summation:
			return RandomizeSumValue (value, maxValue);
		}

		return 0;
	}

	private int RandomizeSumValue(int value, int maxValue)
	{
		// The operand is 0..maxValue − value, so 15 with a maximum of 20 gives 0..5.
		return UnityEngine.Random.Range (0, maxValue - value + 1);
	}

	private int RandomizeSubValue(int value, int maxValue)
	{
		return UnityEngine.Random.Range (0, value + 1);
	}


	private int RandomizeMultiplyValue(int value, int maxValue)
	{
		if (value == 0)
			return UnityEngine.Random.Range (0, maxValue);

		// Integer division bounds the product: value 7 with a maximum of 20 allows a multiplier of
		// 0..2.
		return UnityEngine.Random.Range (0, (maxValue / value) + 1);
	}

	private int RandomizeDivisionValue(int value, int maxValue)
	{
		if (value == 0) {
			return UnityEngine.Random.Range (1, maxValue);
		} else if (divisors.Count > 2) {
			
			LootTable<int> tbl = new LootTable<int> (divisors.Count);

			for (int i = 0; i < divisors.Count; i++) {
				tbl.AddItem (i, divisors [i]);
				tbl.SetWeight (i, 10);
			}

			// The trivial divisors, 1 and the value itself, get weight 1 against 10 for each of
			// the others.
			tbl.SetWeight (0, 1);
			tbl.SetWeight (divisors.Count - 1, 1);

			return tbl.Roll ();
		} else {
			return divisors [UnityEngine.Random.Range (0, divisors.Count)];
		}
	}

	/// <summary>
	/// Keeps divisors ascending: small factors go in after 1 and their partners before the number.
	/// For 12: [1,12], then [1,2,6,12], then [1,2,3,4,6,12]. A square-root factor is added once,
	/// and 0 leaves the list empty.
	/// </summary>
	private void GetDivisors(int number)
	{
		divisors.Clear ();

		if (number == 0)
			return;

		double squareRoot = Mathf.Sqrt (number);

		int count = 0;

		divisors.Add (1);
		divisors.Add (number);

		for(int i = 2; i <= squareRoot; i++)
		{
			if( number % i == 0 )
			{
				count++;
				divisors.Insert (count, i);

				int otherDivisor = number / i;

				if( i != otherDivisor )
				{
					divisors.Insert (divisors.Count - count, otherDivisor);
				}
			}
		}
	}
}
