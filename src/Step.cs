/*
 * One arithmetic operation with its operand, plus a display form and an inverse that undoes it.
 */
using UnityEngine;

public class Step 
{
	public enum Operation
	{
		summation,
		substraction,
		multiply,
		division
	}

	public Operation operation;
	public int operandValue;

	public Step(int operandValue, Operation operation)
	{
		this.operation = operation;
		this.operandValue = operandValue;
	}

	public override string ToString ()
	{
		switch (operation) {
		case Operation.division:
			// Division displays as ':', as in " : 3", and every form starts with a space.
			return string.Format (" : {0}", operandValue);
		case Operation.multiply:
			return string.Format (" x {0}", operandValue);
		case Operation.substraction:
			return string.Format (" - {0}", operandValue);
		case Operation.summation:
			return string.Format (" + {0}", operandValue);
		}

		return string.Empty;
	}

	/// <summary>
	/// Swaps each operation with its opposite and keeps the operand, so " + 4" becomes " - 4" and "
	/// x 3" becomes " : 3"; applying both to 5 gives 5 again.
	/// </summary>
	public Step InverseStep()
	{
		Operation operation = Operation.summation;

		switch (this.operation) {
		case Operation.division:
			operation = Operation.multiply;
			break;
		case Operation.multiply:
			operation = Operation.division;
			break;
		case Operation.substraction:
			operation = Operation.summation;
			break;
		case Operation.summation:
			operation = Operation.substraction;
			break;
		}

		return new Step(this.operandValue, operation);
	}
}
