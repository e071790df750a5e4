using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージマスター
 */
[Serializable]
public class MasterStageResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// エリアID
	public int areaId;
	
	// ステージモンスターグループID
	public int stageMonsterGroupId;
	
	// 難易度制御ID
	public int stageDifficultyGroupId;
	
	// クエストに必要なアクションポイント
	public int useAction;
	
	// クエスト演出で使用する距離(:10cm = 1)
	public int distance;
	
	// クリアした時に獲得できる経験値
	public int stageExperience;
	
	// クリアした時に獲得できるゲームコイン
	public int giveGameMoney;
	
	// ゲームコイン上限値
	public int limitGameMoney;
	
	// 地面画像名
	public string groundImageName;
	
	// 背景画像名
	public string backImageName;
	
	// 空画像名
	public string skyImageName;
	
	// 次のステージマスタID 0:次の無い
	public int nextStageId;
	
	// フィールド解放条件(0:開放 1:条件有り 2:わからない)
	public int status;
	
	// ステージ属性(ステージ地面の色や、モンスターの色を自動制御する時に使う)
	public int attributeId;
	
	// ストーリー画像名
	public string storyImageName;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStage";
};
}
