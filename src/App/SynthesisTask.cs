/*
 * Sends a character synthesis request and keeps the reply for the caller. Request passes the base
 * character id and both material lists unchanged and stores the reply, or an empty one if none
 * came back. On success it updates the player's game money from the reply, and GetResult returns
 * that reply afterwards.
 */
using System.Collections.Generic;
using Engine;
using Net;
using Net.Character;
using Net.User;

namespace App
{
	/// <summary>
	/// 合成結果
	/// </summary>
	public class SynthesisTask
	:ApiRequestBase
	{

		/// <summary>
		/// The int.MinValue default is always replaced by the constructor argument.
		/// </summary>
		private int baseUserCharacterId = int.MinValue;

		private List<SynthesisResultItemRequestDto> synthesisResultItemList;

		private List<SynthesisResultCharacterRequestDto> synthesisResultCharacterRequestDtoList;

        private Net.Character.SynthesisResultResponseDto responseDto;

        public SynthesisTask(

			int baseUserCharacterId
		,
			List<SynthesisResultItemRequestDto> synthesisResultItemList
		,
			List<SynthesisResultCharacterRequestDto> synthesisResultCharacterRequestDtoList
		)
		{
			this.baseUserCharacterId = baseUserCharacterId;

			this.synthesisResultItemList = synthesisResultItemList;

			this.synthesisResultCharacterRequestDtoList = synthesisResultCharacterRequestDtoList;
		}

		public override void Request ()
		{
            Net.Character.SynthesisResult call = new Net.Character.SynthesisResult();

			this.responseDto = call.ApiRequest (this.baseUserCharacterId, this.synthesisResultItemList, this.synthesisResultCharacterRequestDtoList);

            if (this.responseDto == null)
            {
                this.responseDto = new Net.Character.SynthesisResultResponseDto();
			}

            this.resultCode = this.responseDto.resultCode;

            if (this.IsError())
            {
                //	error !
            }
            else
            {
                // Only the money total is applied here; other result fields are left for the
                // caller to read through GetResult.
                GameState.user.user.gameMoney = this.responseDto.gameMoney;
            }

        }

        /// <summary>
        /// Returns null before Request, and a non-null reply after it even on error.
        /// </summary>
        public Net.Character.SynthesisResultResponseDto GetResult()
        {
            return this.responseDto;
		}
	}
}
