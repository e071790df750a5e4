/*
 * Fetches the maintenance text and keeps it for GetResult when the code is 0 or 300; otherwise
 * GetResult returns the empty string the field started with.
 */
using Net.Maintenance;

namespace App
{
	public class MaintenanceTask:ApiRequestBase
	{
		private string mes = string.Empty;
		
		public MaintenanceTask()
		{
		}
		
		public override void Request()
		{
			// APIリクエスト
			Maintenance request = new Maintenance();
			MaintenanceResponseDto responseDto = request.ApiRequest();
			
			if (responseDto == null) {
				responseDto = new MaintenanceResponseDto();
			}
			// A null text becomes empty, so mes never holds null.
			if (responseDto.text == null) {
				responseDto.text = string.Empty;
			}
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				mes = responseDto.text;
			}
		}
		
		public string GetResult()
		{
			return mes;
		}
		
		public override bool IsError()
		{
			if (resultCode == "0") {
				return false;
			}
			if (resultCode == "300") {
				return false;
			}
			return true;
		}
	}
}
