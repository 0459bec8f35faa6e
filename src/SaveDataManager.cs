using UnityEngine;
using Parse;

/**
 * 서버에 데이터 저장하는 매니져
 * */
public class SaveDataManager : MonoSingleton<SaveDataManager>
{
	/**
	 * 유저 데이터 생성
	 * */
	public void CreateUserData(UserData userData)
	{

	}
}
