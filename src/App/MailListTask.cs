using System;
using Net.Mail;

namespace App
{
	/// <summary>
	/// Fetches the mail list into GameState.mail.
	/// </summary>
	public class MailListTask:ApiRequestBase
	{
		// メール一覧取得を実行する
		
		public MailListTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			MailList request = new MailList();
			MailListResponseDto responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new MailListResponseDto();
			}
			if (responseDto.mailList == null) {
				responseDto.mailList = new System.Collections.Generic.List<Net.Mail.MailResponseDto>();
			}
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				GameState.mail = responseDto;
			}
		}
		
		/// <summary>
		/// Code 16 and a null result are errors; every other code counts as success here.
		/// </summary>
		public override bool IsError()
		{
			if (resultCode == null || resultCode.Equals("16")) {
				return true;
			}
			return false;
		}
	}
}
