/*
 * Moves one of three basement machines back and forth between two fixed end points, picking a
 * random start side and facing. Start reads the machine number from the object name and queues a
 * MOVE request. Update hands each queued request to a named coroutine once. ActionMove steps
 * toward the current end point and, on arrival, calls TrunObject to turn and pick the other end;
 * TrunObject stores the facing in mTrunFlag and in the rotation, which ActionMove reads back.
 */
using UnityEngine;
using System.Collections;

public class BasementExploreMachine : MonoBehaviour {

	/// <summary>
	/// NONE means no pending request; Update dispatches any other value once and then resets it.
	/// </summary>
	public enum MACHINE_ACTION
	{
		NONE = 0,
		STOP,
		MOVE,
	}

	private int mLeftEndPoint = -450;			// 왼쪽 끝 위치 X
	private int mRightEndPoint = 450;			// 오른쪽 끝 위치 X

	// 왼쪽 끝 위치
	private Vector3 mLeftPosVec = Vector3.zero;
	/// <summary>
	/// Machine 1 shuttles between x -500 and 500 at height 315; machines 2 and 3 share a path
	/// between x -470 and 470 at height 400.
	/// </summary>
	private Vector3 mMachine1LeftPosVec = new Vector3( -500, 315, 0 );
	private Vector3 mMachine23LeftPosVec = new Vector3( -470, 400, 0 );

	// 오른쪽 끝 위치
	private Vector3 mRightPosVec = Vector3.zero;
	private Vector3 mMachine1RightPosVec = new Vector3( 500, 315, 0 );
	private Vector3 mMachine23RightPosVec = new Vector3( 470, 400, 0 );

	public float mSpeed;
	public float mMoveSpeed;

	BasementExploreMachine.MACHINE_ACTION mMachineAction;
	private int mMachineNo;
	
	/// <summary>
	/// True after TrunObject(true); ActionMove picks its first target from it.
	/// </summary>
	private bool mTrunFlag;
	
	// Use this for initialization
	void Start ()
	{
		// 몇번 기계인지 확인
		mMachineNo = int.Parse( this.gameObject.name.Split('_')[1] );
		
		// 시작 값
		SetStartPos();

		mMachineAction = BasementExploreMachine.MACHINE_ACTION.MOVE;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( mMachineAction != BasementExploreMachine.MACHINE_ACTION.NONE )
		{
			// The request is cleared before dispatch so each one starts only one coroutine; a
			// coroutine can queue the next request later.
			BasementExploreMachine.MACHINE_ACTION action = mMachineAction;
			mMachineAction = BasementExploreMachine.MACHINE_ACTION.NONE;
			MachineAction( action );
		}
	}

	/**
	 * 무빙 랜덤설정
	 * */
	private bool GetTrunFlag()
	{
		bool rtBool = false;
		int randNum = iRandom.Range( (int)1, (int)3 );
		if ( randNum == 1 ) rtBool = true;
		return rtBool;
	}

	/**
	 * 시작 값 처리
	 * */
	private void SetStartPos()
	{
		// A value of 1 places the machine at its left end; any other value places it at its right
		// end.
		int randNum = iRandom.Range( (int)1, (int)3 );
		switch ( mMachineNo )
		{
			case 1 :
				if ( randNum == 1 ) // left
				{
					this.gameObject.transform.localPosition = mMachine1LeftPosVec;
				}
				else 	// right
				{
					this.gameObject.transform.localPosition = mMachine1RightPosVec;
					TrunObject( true );
				}
				break;

			case 2 :
				if ( randNum == 1 ) // left
				{
					this.gameObject.transform.localPosition = mMachine23LeftPosVec;
				}
				else 	// right
				{
					this.gameObject.transform.localPosition = mMachine23RightPosVec;
					TrunObject( true );
				}
				break;

			// Machine 3 is mirrored: it is turned at the left end and unturned at the right, the
			// opposite of machines 1 and 2.
			case 3 :
				if ( randNum == 1 ) // left
				{
					this.gameObject.transform.localPosition = mMachine23LeftPosVec;
					TrunObject( true );
				}
				else 	// right
				{
					this.gameObject.transform.localPosition = mMachine23RightPosVec;
				}
				break;
		}
	}

	/** 
	 * 모션 처리 함수
	 * */
	private void MachineAction( BasementExploreMachine.MACHINE_ACTION action )
	{
		switch ( action )
		{
			case BasementExploreMachine.MACHINE_ACTION.STOP :
				// Coroutines are started by name so ActionStop can stop ActionMove by name.
				this.StartCoroutine( "ActionStop" );
				break;	

			case BasementExploreMachine.MACHINE_ACTION.MOVE :
				this.StartCoroutine( "ActionMove" );
				break;
		}
	}

	/**
	 * STOP 액션 코루틴 함수
	 * */
	private IEnumerator ActionStop()
	{
		this.StopCoroutine( "ActionMove" );
		yield return new WaitForEndOfFrame();

		// 멈춰있을 시간 설정
		int sec = iRandom.Range( 1, 9 );
		yield return new WaitForSeconds( sec );

		mMachineAction = BasementExploreMachine.MACHINE_ACTION.MOVE;
	}

	/**
	 * MOVE 액션 코루틴 함수
	 * */
	private IEnumerator ActionMove()
	{
		Vector3 startVec = this.gameObject.transform.localPosition;
		Vector3 moveToVec = Vector3.zero;

		if ( mTrunFlag == true )
		{
			switch ( mMachineNo )
			{
				case 1 : moveToVec = mMachine1LeftPosVec; break;
				case 2 : moveToVec = mMachine23LeftPosVec; break;
				case 3 : moveToVec = mMachine23RightPosVec; break;
			}
		}
		else
		{
			switch ( mMachineNo )
			{
				case 1 : moveToVec = mMachine1RightPosVec; break;
				case 2 : moveToVec = mMachine23RightPosVec; break;
				case 3 : moveToVec = mMachine23LeftPosVec; break;
			}
		}

		// The loop never exits by itself; only StopCoroutine("ActionMove") in ActionStop ends it
		// in this class.
		while ( true )
		{
			// Uses the latest frame's deltaTime although each step waits mSpeed seconds; with
			// mMoveSpeed 100 and deltaTime 0.02, a step moves 2 units, so machine 1's 1000-unit
			// trip takes 500 steps.
			float step = mMoveSpeed * Time.deltaTime;
			float tempVec = Vector3.Distance( this.gameObject.transform.localPosition, moveToVec );
			if ( tempVec < 0.02f )
			{
				startVec = this.gameObject.transform.localPosition;

				// The y component is 0 only after TrunObject(false) or before any turn, so it
				// tells which way the machine faces.
				if ( this.gameObject.transform.localRotation.y == 0 )
				{
					TrunObject( true );
					switch ( mMachineNo )
					{
						case 1 : moveToVec = mMachine1LeftPosVec; break;
						case 2 : moveToVec = mMachine23LeftPosVec; break;
						case 3 : moveToVec = mMachine23RightPosVec; break;
					}
				}
				else
				{
					TrunObject( false );
					switch ( mMachineNo )
					{
						case 1 : moveToVec = mMachine1RightPosVec; break;
						case 2 : moveToVec = mMachine23RightPosVec; break;
						case 3 : moveToVec = mMachine23LeftPosVec; break;
					}
				}
			}

			this.gameObject.transform.localPosition = Vector3.MoveTowards( 
					this.gameObject.transform.localPosition , moveToVec , step );
			yield return new WaitForSeconds( mSpeed );
		}
	}

	/**
	 * 방향 전환 처리
	 * */
	private void TrunObject( bool flag )
	{
		mTrunFlag = flag;

		Quaternion qt = new Quaternion( 0, 0, 0, 1 );
		// Sets the y component to 180 so ActionMove's rotation check sees a nonzero value.
		if ( flag == true ) qt = new Quaternion( 0, 180, 0, 0 );

		this.gameObject.transform.localRotation = qt;
	}
}
