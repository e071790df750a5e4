using System;
namespace Net.Master
{
/*
 * マスター取得 : 時間限定ボーナスマスター
 */
[Serializable]
public class MasterTimeBonusResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 曜日
	public int week;
	
	// 開始時間
	public string startTime;
	
	// 終了時間
	public string endTime;
	
	// エリアID
	public int areaId;
	
	// ボーナス種別
	public int bonusTypeId;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterTimeBonus";
};
}
