/*
 * Tells the server the tutorial is finished and records its result code. IsError accepts "0" and
 * "27" as success, so a caller checking it after Request sees either code as a completed finish.
 */
using Net;
using Net.User;
using Net.Payment;

using Net.Friend;

using Net.Character;

using Engine;
using Net.Mail;
using Net.Decoseal;
using Net.Config;

namespace App
{
    public class TutorialFinishTask
	:ApiRequestBase
	{

        public TutorialFinishTask()
        {
        }

		public override void Request ()
		{
            Net.Tutorial.TutorialFinish call = new Net.Tutorial.TutorialFinish();

            Net.Tutorial.TutorialFinishResponseDto response_dto = call.ApiRequest();

            if (response_dto == null)
            {
                response_dto = new Net.Tutorial.TutorialFinishResponseDto();
            }

            this.resultCode = response_dto.resultCode;

            this.IsError();

        }

        /// <summary>
        /// Any code other than "0" or "27", including null, counts as an error.
        /// </summary>
        public override bool IsError ()
		{
            if (this.resultCode == "0")
            {
				return (false);
			}

            if (this.resultCode == "27")
            {
				return (false);
			}

			return true;
		}

	}

}
