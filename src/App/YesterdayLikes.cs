/*
 * Fetches the users who liked the player yesterday, drops entries whose id is 0, and keeps the
 * filtered reply for Get.
 */
using System;
using System.Collections.Generic;
using Engine;
using Net.Character;
using Net;


namespace App{
    public class YesterdayLikes : ApiRequestBase
    {

        private Net.Friend.YesterdayLikeUserListResponseDto responseDto;

        public YesterdayLikes()
        {
		}

        public override void Request()
        {
            Net.Friend.YesterdayLikeUserList call = new Net.Friend.YesterdayLikeUserList();

            this.responseDto = call.ApiRequest();

            if (this.responseDto == null)
            {
                this.responseDto = new Net.Friend.YesterdayLikeUserListResponseDto();
            }

            // 友達じゃなかったら排除
            for (int i = this.responseDto.likeUserList.Count - 1; i >= 0; i--)
            {
				// Walking from the end means a removal only shifts entries already visited, so
				// none are skipped; for example, ids [5,0,0] lose both zeros.
				if(this.responseDto.likeUserList[i].id == 0)
				{
                    this.responseDto.likeUserList.Remove(this.responseDto.likeUserList[i]);
				}

			}

            this.resultCode = this.responseDto.resultCode;

            this.IsError();
        }

        /// <summary>
        /// Returns null before Request.
        /// </summary>
        public Net.Friend.YesterdayLikeUserListResponseDto Get()
        {
            return this.responseDto;
		}

        /// <summary>
        /// Only "16" counts as an error; any other code is treated as success.
        /// </summary>
        public override bool IsError()
        {
            if (this.resultCode.Equals("16"))
            {
                return (true);
			}

            return (false);
		}
	}
}
