/*
 * Moves a progress marker along the line from start to end. SetProgress sets a target that the
 * marker eases toward each frame, while the previous-best marker jumps straight to its spot.
 */
using UnityEngine;

public class ProgressBehaviour : MonoBehaviour 
{
	public Transform start;
	public Transform end;
	public Transform progress;
	public Transform previousProgress;

	private Vector3 gotoProgress;

	void Start () 
	{
		gotoProgress = progress.position;
	}

	public void SetProgress(int points, int maxPoints)
	{
		gotoProgress =  GetNewPosition(points, maxPoints);
	}

	public void SetPreviousProgress(int points, int maxPoints)
	{
		previousProgress.position = GetNewPosition (points, maxPoints);
	}

	private Vector3 GetNewPosition(int points, int maxPoints)
	{
		Vector3 differenceVector = end.position - start.position;
		print (end.position + " - " + start.position);
		// Example: 5 of 10 points lands halfway between start and end.
		Vector3 offset = (differenceVector * points) / maxPoints;

		print (differenceVector);

		return start.position + offset;
	}

	void Update () 
	{
		// Only x eases, covering 5% of the remaining gap each frame.
		progress.position = new Vector3( Mathf.Lerp (progress.position.x, gotoProgress.x, 0.05f), progress.position.y, progress.position.z);
	}
}
