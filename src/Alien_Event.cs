using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 *  이벤트 게임 일러스트 표시 스크립트
 * */
public class Alien_Event : EventManager {

	public GameObject mWarning;				// 위기상황 표시
	public GameObject mSkip;				// 스킵 버튼
	public GameObject mAlien;				// 무단침입 외계인
	public GameObject mTalkBox;				// 텍스트를 보여줄 box
	public UILabel mNameLabel;				// 이름표시 라벨
	public GameObject mTalkLabel;			// 대화 라벨
	public GameObject mNextBtn;				// 다음 대화 버튼
	public GameObject mEndTalkLabel;		// 마지막 대화
	public GameObject mReward;				// 보상 아이콘 표시

	private UserData ud;
	private int mIndex = -1;
	private int mRateFlag = 0;

	/**
	 * 스크립트 시작되는 시점에 실행되는 함수
	 * */
	void Start () 
	{
		// 게임 속도 조절
		Time.timeScale = 1f;

		// 배경음 재생
		StartMain.Instance.PlayBgm("BGM_alien");

		// 스크린 이벤트 횟수 서버에 전송
        StartMain.Instance.SendStats(14, 3);

		// 고정된 사용자 데이터 보여주기
		ud = DataInfo.Instance.getUserData();

		// 일일 미션 카운트  등록
		DataManager.Instance.SetMissionCountData(7, 1);
		
		// Runs after timeScale is reset to 1, because every WaitForSeconds in this sequence uses
		// scaled time and would stall at zero.
		StartCoroutine( StartWarning() );
	}

	/**
	 * 버튼이 눌러지면 실행되는 함수
	 * */
	public override void OnClick (GameObject gui)
	{	
		if ( "skip".Equals( gui.name ) )
		{
			PlaySkip();
		}
		else if ( "next".Equals( gui.name ) )
		{
			PlayNextTalk();
		}
		else if ( "cancel".Equals( gui.name ) )
		{
			FinishAlien();
		}
		else if ( "yes".Equals( gui.name ) )
		{
			GiveReward();
		}
		else if ( "reward".Equals( gui.name ) )
		{
			FinishAlien();
		}
		
	}

	/**
	 * 첫 시작하면 실행되는 코루틴 함수
	 * */
	private IEnumerator StartWarning()
	{
		yield return new WaitForSeconds(1f);

		// 위기상황 연출
		mWarning.SetActive( true );
		// Blocks until all three warning beeps finish, about 3.6 seconds, before the warning stays
		// up one more second.
		yield return StartCoroutine( WarningSound() );

		yield return new WaitForSeconds(1f);
		mWarning.SetActive( false );


		// 외계인 등장
		mAlien.SetActive( true );
		mAlien.GetComponent<Animation>().Play( "alien_move" );

		yield return new WaitForSeconds(3f);
		mAlien.GetComponent<Animation>().Play( "alien_stop" );


		// 대화 표시
		mTalkBox.SetActive( true );


		// 첫 대화 실행
		PlayNextTalk();

		yield return new WaitForSeconds(1f);
		// Skip appears only after the talk box and the first line are up.
		mSkip.SetActive( true );
	}

	/**
	 * 위기상황 사운드
	 * */
	private IEnumerator WarningSound()
	{
		int i = 0;
		while ( true )
		{
			// Plays the effect for i = 0, 1, 2, giving three beeps 1.2 seconds apart.
			if ( i > 2 ) break;

			// 이펙트 재생
			StartMain.Instance.PlayEffect( "puzzle_danger" );
			i++;

			yield return new WaitForSeconds(1.2f);
		}
	}

	/**
	 * 대화를 넘기는 함수
	 * */
	private void NextTalk( int index )
	{
		string[] talk_arr = Strings.ALIEN_TALK[ index ];
		string str = string.Empty;
		// Only a name key of exactly USER_NAME is swapped, and it yields just the player's name.
		// Any other key is localized.
		if ( "USER_NAME".Equals( talk_arr[0] ) ) str = talk_arr[0].Replace( "USER_NAME", ud.userName );
		else str = Localization.Get( talk_arr[0] );
		mNameLabel.text = str;

		string tstr = Localization.Get( talk_arr[1] ).Replace( "USER_NAME", ud.userName );
		mTalkLabel.GetComponent<UILabel>().text = tstr;

		// 현재 인트로의 마지막 텍스트인 경우
		if ( ( index + 1 ) >= Strings.ALIEN_TALK.Length )
		{
			// On the last line the next button hides, so mIndex cannot move past the end of
			// ALIEN_TALK.
			mTalkLabel.SetActive( false );
			mNextBtn.SetActive( false );

			mEndTalkLabel.SetActive( true );
			mEndTalkLabel.GetComponent<UILabel>().text = Localization.Get( talk_arr[1] );
		}
	}

	/**
	 * 다음 대화로 넘겨주는 함수
	 * */
	private void PlayNextTalk()
	{
		mIndex++;
		NextTalk( mIndex );
	}

	/**
	 * Event 스킵하는 함수
	 * */
	private void PlaySkip()
	{
		// Jumps straight to the last line, so the end-of-talk state is shown at once.
		mIndex = Strings.ALIEN_TALK.Length - 1;
		NextTalk( mIndex );
	}

	/**
	 * 보상 지급 함수
	 * */
	private void GiveReward()
	{
		// 현재 가지고 있는 코인이 1개 미만이면 팝업 띄우기
		if( ud.userCash < 1 )
		{
			string str = Localization.Get("INGAME_SCRIPT_66");
			MainPopup.Instance.OpenPopUP("Message", str, PopupCallBack );
		}
		// 코인이 1개 이상인 경우
		else
		{
			// 획득한 코인 1개 소실
			DataManager.Instance.SetUserCash(-1);
			
			// 토른 대사 보여주기
			mEndTalkLabel.GetComponent<UILabel>().text = Localization.Get("ALIEN_STORY_16");
			// The coin is taken before any reward is chosen. The end button is hidden, so leaving
			// goes through the reward icon, which calls FinishAlien.
			mEndTalkLabel.transform.FindChild("end_btn").gameObject.SetActive( false );


			// 보상 종류
			mReward.SetActive( true );
			// mRateFlag is kept for FinishAlien, which plays the gold sound only for case 3.
			mRateFlag = DataManager.Instance.GetEventRateFlag( 2 );

			switch ( mRateFlag )
			{
				// 작물
				case 0 :
					int c_no = DataManager.Instance.FindRareCropNo() + 1;
					int randNum = iRandom.Range( (int)3, (int)8 );
					DataManager.Instance.SetUserCropMineralData( 1, c_no, 2, randNum, true, true );

					mReward.transform.FindChild("crop").FindChild("Label").GetComponent<UILabel>().text = randNum.ToString();
					mReward.transform.FindChild("crop").gameObject.SetActive( true );
					break;

				// 광물
				case 1 :
					int m_no = DataManager.Instance.FindRareMineralNo() + 1;
					int randNums = iRandom.Range( (int)3, (int)8 );
					DataManager.Instance.SetUserCropMineralData( 2, m_no, 2, randNums, true, true );

					mReward.transform.FindChild("mineral").FindChild("Label").GetComponent<UILabel>().text = randNums.ToString();
					mReward.transform.FindChild("mineral").gameObject.SetActive( true );
					break;

				// 티켓
				case 2 :
					int randNumss = iRandom.Range( (int)1, (int)3 );
					DataManager.Instance.SetTicketData( randNumss );

					mReward.transform.FindChild("ticket").FindChild("Label").GetComponent<UILabel>().text = randNumss.ToString();
					mReward.transform.FindChild("ticket").gameObject.SetActive( true );
					break;

				// 골드
				case 3 :
					int int_value = 0;
					O2DefecatorData o2Data = DataManager.Instance.FindO2DefecatorData ( ud.o2DefecatorLv );
					// Only the last number in collectCropNo survives the loop, so the gold reward
					// uses the price of the last listed crop.
					foreach ( string str in o2Data.collectCropNo.Split(',') )
					{
						int_value = int.Parse( str );
					}

					CropData cropData = DataManager.Instance.FindCropData( int_value );

					// For example, price 50, 3 farmers and generator level 2 give 50 * 20 * 3 * 2
					// = 6000. With no farmers the reward is 0.
					ScottGarland.BigInteger gold_value 
						= cropData.price * 20L * ( ud.farmerList.Count ) * ud.h2OGeneratorLv;

					DataManager.Instance.SetUserGold( gold_value );

					mReward.transform.FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol( gold_value.ToString() );
					mReward.transform.FindChild("gold").gameObject.SetActive( true );

					break;
			}
		}
	}

	/**
	 * 팝업창이 호출되는 콜백함수
	 * */
	private void PopupCallBack( bool bOK, object caller )
	{
		// Confirming the no-coin popup leaves the scene without a reward.
		if( bOK ) FinishAlien();
	}

	/**
	 * Finish
	 * */
	private void FinishAlien()
	{
		// mRateFlag stays 0 unless a reward was given, so cancelling never plays the gold sound.
		if ( mRateFlag == 3 )
		{
			// 사운드 재생
			StartMain.Instance.PlayEffect( "gold_get" );
		}

		// 씬이동
		BCSceneManager.Instance.Action(
			BCSceneManager.ACTION.ACTION_REPLACE,
			"scene_ingame", null,
			0.5f );
	}
}
