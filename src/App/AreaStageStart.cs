/*
 * Starts a stage on the server and loads its monster list into GameState.StageStart, choosing one
 * of five endpoints from the area's type fields. Request checks areaTypeId first and only falls
 * through to specialAreaTypeId when that is neither 1 nor 3; if neither field matches, no call is
 * made and resultCode keeps whatever value it had. Each Start method sends the stage id and helper
 * user id, replaces a null reply or null monster list with empty ones, copies the reply's
 * resultCode, and on success stores the sync time. The four special variants copy their own
 * monster DTOs into the shared Net.Area shape so later code reads one type.
 */
using System.Collections.Generic;

using Engine;
using Net;

namespace App
{
	public class AreaStageStart
	:ApiRequestBase
	{
        /// <summary>
        /// Area whose areaTypeId and specialAreaTypeId pick the endpoint; it must be non-null
        /// before Request runs.
        /// </summary>
        public Net.Area.SpecialAreaResponseDto area;
		/// <summary>
		/// Stage whose id is the only value sent from it.
		/// </summary>
		public Net.Master.MasterStageResponseDto stage;
		/// <summary>
		/// Passed unchanged to every endpoint alongside the stage id.
		/// </summary>
		public int helpUserId;
		
		public AreaStageStart ( Net.Area.SpecialAreaResponseDto area, Net.Master.MasterStageResponseDto stg, int helpUserId )
		{
            this.area = area;
			this.stage = stg;
			this.helpUserId = helpUserId;
		}

		public override void Request ()
		{

            // Types 1 and 3 both use the normal endpoint and return before the special type is
            // read, so an area with areaTypeId 1 and specialAreaTypeId 2 still starts as a normal
            // stage.
            if (area.areaTypeId == 1)
            {
                StartNormalStage();
                return;
            }
            else if (area.areaTypeId == 3)
            {
                StartNormalStage();
                return;
            }

            // Reached only when areaTypeId is neither 1 nor 3.
            if (area.specialAreaTypeId == 1)
            {
                StartWeeklyStage();
                return;
            }
            else if (area.specialAreaTypeId == 2)
            {
                StartRankingStage();
                return;
            }
            else if (area.specialAreaTypeId == 3)
            {
                StartEventStage();
                return;
            }
            else if (area.specialAreaTypeId == 4)
            {
                StartBonusStage();
                return;
            }
		}





        /// <summary>
        /// Bonus variant; the event, ranking and weekly methods below repeat the same steps with
        /// only the Net namespace changing.
        /// </summary>
        void StartBonusStage()
        {
            Net.BonusArea.StageStart call = new Net.BonusArea.StageStart();

            Net.BonusArea.StageStartResponseDto response_dto = call.ApiRequest(this.stage.id, this.helpUserId);

            // Substituting empty objects lets the resultCode copy and the copy loop below run
            // without further null checks.
            if (response_dto == null){
                response_dto = new Net.BonusArea.StageStartResponseDto();
            }

            if (response_dto.stageMonsterList == null){
                response_dto.stageMonsterList = new System.Collections.Generic.List<Net.BonusArea.StageMonsterResponseDto>();
            }

            // Must be set before IsError, which reads it.
            this.resultCode = response_dto.resultCode;

            if (this.IsError())
            {
                //	error !
            }else{
                // GameState changes only on success; on error the previous StageStart is left in
                // place.
                GameState.LastSyncSeconds=response_dto.userAction;
				
				if (response_dto != null){
					
					// A fresh object replaces any previous stage data, so nothing from an earlier
					// stage is carried over.
					GameState.StageStart = new Net.Area.StageStartResponseDto();

                    GameState.StageStart.stageMonsterList = new System.Collections.Generic.List<Net.Area.StageMonsterResponseDto>();

                    GameState.StageStart.limitGameMoney = response_dto.limitGameMoney;
					
					// Only dropFlag, experience, id and key are copied per monster; three monsters
					// in the reply give three entries in the same order.
					for(int i=0;i<response_dto.stageMonsterList.Count;i++){
                        Net.Area.StageMonsterResponseDto stage = new Net.Area.StageMonsterResponseDto();

						stage.dropFlag=response_dto.stageMonsterList[i].dropFlag;

						stage.experience=response_dto.stageMonsterList[i].experience;

						stage.id=response_dto.stageMonsterList[i].id;
					
						stage.key=response_dto.stageMonsterList[i].key;

						GameState.StageStart.stageMonsterList.Add(stage);
					}
					
				}
				
				}
			}


        /// <summary>
        /// Event variant: same flow as the bonus method, using the Net.EventArea request and DTOs.
        /// </summary>
        void StartEventStage()
        {
            Net.EventArea.StageStart call = new Net.EventArea.StageStart();
            
            Net.EventArea.StageStartResponseDto response_dto = call.ApiRequest(this.stage.id, this.helpUserId);
            
            if (response_dto == null)
            {
                response_dto = new Net.EventArea.StageStartResponseDto();
            }
            
            if (response_dto.stageMonsterList == null)
            {
                response_dto.stageMonsterList = new System.Collections.Generic.List<Net.EventArea.StageMonsterResponseDto>();
            }
            
            this.resultCode = response_dto.resultCode;
            
            if (this.IsError())
            {
                //	error !
            }
            else
            {
                GameState.LastSyncSeconds = response_dto.userAction;
                
                if (response_dto != null)
                {
                    
                    GameState.StageStart = new Net.Area.StageStartResponseDto();
                    
                    GameState.StageStart.stageMonsterList = new System.Collections.Generic.List<Net.Area.StageMonsterResponseDto>();
                    
                    GameState.StageStart.limitGameMoney = response_dto.limitGameMoney;
                    
                    for (int i = 0; i < response_dto.stageMonsterList.Count; i++)
                    {
                        Net.Area.StageMonsterResponseDto stage = new Net.Area.StageMonsterResponseDto();
                        
                        stage.dropFlag = response_dto.stageMonsterList[i].dropFlag;
                        
                        stage.experience = response_dto.stageMonsterList[i].experience;
                        
                        stage.id = response_dto.stageMonsterList[i].id;
                        
                        stage.key = response_dto.stageMonsterList[i].key;
                        
                        GameState.StageStart.stageMonsterList.Add(stage);
                    }
                    
                }
                
            }
        }

        /// <summary>
        /// Ranking variant: same flow with Net.RankingArea types.
        /// </summary>
        void StartRankingStage()
        {
            Net.RankingArea.StageStart call = new Net.RankingArea.StageStart();
            
            Net.RankingArea.StageStartResponseDto response_dto = call.ApiRequest(this.stage.id, this.helpUserId);
            
            if (response_dto == null)
            {
                response_dto = new Net.RankingArea.StageStartResponseDto();
            }
            
            if (response_dto.stageMonsterList == null)
            {
                response_dto.stageMonsterList = new System.Collections.Generic.List<Net.RankingArea.StageMonsterResponseDto>();
            }
            
            this.resultCode = response_dto.resultCode;
            
            if (this.IsError())
            {
                //	error !
            }
            else
            {
                GameState.LastSyncSeconds = response_dto.userAction;
                
                if (response_dto != null)
                {
                    
                    GameState.StageStart = new Net.Area.StageStartResponseDto();
                    
                    GameState.StageStart.stageMonsterList = new System.Collections.Generic.List<Net.Area.StageMonsterResponseDto>();
                    
                    GameState.StageStart.limitGameMoney = response_dto.limitGameMoney;
                    
                    for (int i = 0; i < response_dto.stageMonsterList.Count; i++)
                    {
                        Net.Area.StageMonsterResponseDto stage = new Net.Area.StageMonsterResponseDto();
                        
                        stage.dropFlag = response_dto.stageMonsterList[i].dropFlag;
                        
                        stage.experience = response_dto.stageMonsterList[i].experience;
                        
                        stage.id = response_dto.stageMonsterList[i].id;
                        
                        stage.key = response_dto.stageMonsterList[i].key;
                        
                        GameState.StageStart.stageMonsterList.Add(stage);
                    }
                    
                }
                
            }
        }

        /// <summary>
        /// Weekly variant: same flow with Net.WeeklyArea types.
        /// </summary>
        void StartWeeklyStage()
        {
            Net.WeeklyArea.StageStart call = new Net.WeeklyArea.StageStart();
            
            Net.WeeklyArea.StageStartResponseDto response_dto = call.ApiRequest(this.stage.id, this.helpUserId);
            
            if (response_dto == null)
            {
                response_dto = new Net.WeeklyArea.StageStartResponseDto();
            }
            
            if (response_dto.stageMonsterList == null)
            {
                response_dto.stageMonsterList = new System.Collections.Generic.List<Net.WeeklyArea.StageMonsterResponseDto>();
            }
            
            this.resultCode = response_dto.resultCode;
            
            if (this.IsError())
            {
                //	error !
            }
            else
            {
                GameState.LastSyncSeconds = response_dto.userAction;
                
                if (response_dto != null)
                {
                    
                    GameState.StageStart = new Net.Area.StageStartResponseDto();
                    
                    GameState.StageStart.stageMonsterList = new System.Collections.Generic.List<Net.Area.StageMonsterResponseDto>();
                    
                    GameState.StageStart.limitGameMoney = response_dto.limitGameMoney;
                    
                    for (int i = 0; i < response_dto.stageMonsterList.Count; i++)
                    {
                        Net.Area.StageMonsterResponseDto stage = new Net.Area.StageMonsterResponseDto();
                        
                        stage.dropFlag = response_dto.stageMonsterList[i].dropFlag;
                        
                        stage.experience = response_dto.stageMonsterList[i].experience;
                        
                        stage.id = response_dto.stageMonsterList[i].id;
                        
                        stage.key = response_dto.stageMonsterList[i].key;
                        
                        GameState.StageStart.stageMonsterList.Add(stage);
                    }
                    
                }
                
            }
        }



        /// <summary>
        /// Normal variant: the reply is already the Net.Area type, so it is stored directly instead
        /// of being copied field by field.
        /// </summary>
        void StartNormalStage ()
		{
			Net.Area.StageStart call = new Net.Area.StageStart ();
		
			Net.Area.StageStartResponseDto response_dto = call.ApiRequest(this.stage.id, this.helpUserId);

            if (response_dto == null)
            {
				response_dto = new Net.Area.StageStartResponseDto ();
			}

            if (response_dto.stageMonsterList == null)
            {
                response_dto.stageMonsterList = new System.Collections.Generic.List<Net.Area.StageMonsterResponseDto>();
            }

			this.resultCode=response_dto.resultCode;
			
			if (this.IsError())
			{
				//	error !
			}else{
				GameState.LastSyncSeconds=response_dto.userAction;
				// Stores the reply object itself, including fields beyond the four that the
				// special variants copy.
				GameState.StageStart = response_dto;
			}
		}

	}
}
