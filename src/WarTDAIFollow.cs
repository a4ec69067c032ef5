using UnityEngine;

/// <summary>
/// Walks a monster along its path points at speed: the map's default path (wNode.points), one of
/// the path lines of maps 9 to 14 (SetMonsterRunLine), or the straight air path MonsterAI hands
/// over. It resizes the monster by depth, mirrors the body when heading toward -x, and at the
/// last point the monster gets through (MonsterAI.SelfDestroy, a life lost).
/// </summary>
public class WarTDAIFollow : MonoBehaviour {
	public float speed;
	public WarTDNode wNode;
	public Transform spriteTransform;
	public PackedSprite[] pss = new PackedSprite[3];
	public int playMonsterIndex = 1;
	
	[HideInInspector] public Vector3[] Points;
	[HideInInspector] public int Curpoint;
	/// <summary>
	/// Progress along the path: Curpoint minus the squared share of the current segment still to
	/// walk. Between points 2 and 3, halfway, it is 3 - 0.25 = 2.75; higher is further.
	/// </summary>
	[HideInInspector] public float moveMagnitude;
	[HideInInspector] public int runLine;
	
	Transform thisT;
	MonsterAI mai;
	bool canMove;
	
	void Awake() {
		thisT = transform;
		mai = GetComponent<MonsterAI>();
	}
	
	public void SetMonsterRunLine(int i) {
		runLine = i;
	}
	
	Vector3[] GetPath() {
		if(runLine > 0 && wNode.mulPoints != null && wNode.mulPoints[runLine - 1] != null) {
			return wNode.mulPoints[runLine - 1];
		}
		return wNode.points;
	}
	
	public void PathCompleteAndMoveToFirst() {
		PathCompleteAndMoveToFirst(GetPath());
	}
	
	public void PathCompleteAndMoveToFirst(Vector3[] path) {
		Points = path;
		thisT.position = Points[0];
		Curpoint = 1;
		StartMove();
	}
	
	/// <summary>
	/// Resumes a saved monster: it stays where it was put and heads for point curpoint.
	/// </summary>
	public void PathComplete(int curpoint) {
		PathComplete(GetPath(), curpoint);
	}
	
	public void PathComplete(Vector3[] path, int curpoint) {
		Points = path;
		Curpoint = curpoint;
		StartMove();
	}
	
	void StartMove() {
		canMove = true;
		UpdateScale();
		UpdateMagnitude();
		Flip();
	}
	
	public void Stop() {
		canMove = false;
	}
	
	public void ResumeMove() {
		if(Points != null && Curpoint < Points.Length)
			canMove = true;
	}
	
	/// <summary>
	/// After a skill or a resume: faces the next point and plays the walk again.
	/// </summary>
	public void CheckAndResetAnim() {
		Flip();
		if(pss[playMonsterIndex])
			pss[playMonsterIndex].PlayAnim(0);
	}
	
	void Update() {
		if(!canMove) return;
		float step = speed * Time.deltaTime;
		while(step > 0f) {
			Vector3 target = Points[Curpoint];
			Vector3 dis = target - thisT.position;
			if(dis.magnitude > step) {
				thisT.position += dis.normalized * step;
				break;
			}
			step -= dis.magnitude;
			thisT.position = target;
			Curpoint++;
			if(Curpoint >= Points.Length) {
				canMove = false;
				moveMagnitude = Points.Length;
				mai.SelfDestroy();
				return;
			}
			Flip();
		}
		UpdateScale();
		UpdateMagnitude();
	}
	
	void UpdateScale() {
		if(wNode == null) return;
		float s = wNode.GetScaleByHeroZ(thisT.position.z);
		thisT.localScale = new Vector3(s, s, s);
	}
	
	void UpdateMagnitude() {
		Vector3 seg = Points[Curpoint] - Points[Curpoint - 1];
		Vector3 rest = Points[Curpoint] - thisT.position;
		seg.y = 0;
		rest.y = 0;
		float segSqr = seg.sqrMagnitude;
		moveMagnitude = Curpoint - (segSqr > 0f ? Mathf.Min(rest.sqrMagnitude / segSqr, 1f) : 0f);
	}
	
	void Flip() {
		if(Points == null || Curpoint >= Points.Length) return;
		Vector3 euler = Points[Curpoint].x < thisT.position.x ? new Vector3(0f, 0f, 180f) : Vector3.zero;
		if(spriteTransform)
			spriteTransform.eulerAngles = euler;
		if(pss[playMonsterIndex] && pss[playMonsterIndex].transform != spriteTransform)
			pss[playMonsterIndex].transform.eulerAngles = euler;
	}
}
