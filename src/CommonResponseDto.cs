/*
 * Base of every response DTO; resultCode carries the server's status as text, matching the string
 * constants in ResultCode.
 */
using System;

[Serializable]
public class CommonResponseDto
{
	/// <summary>
	/// 処理コード
	/// 0:正常終了
	/// 1:異常終了
	/// 2:Ngword
	/// 4:ユーザー名重複
	/// </summary>
	public string resultCode;
}
