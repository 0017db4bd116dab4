/*
 * Fills the map table with five entries: index 0 is the overworld, also set as the world map, with
 * no tint, and indexes 1 to 4 are dungeons tinted black at 0.8 alpha.
 */
using UnityEngine;

public class DBMapTQ : DBMap
{
    public DBMapTQ()
        : base()
    {
        DBMap.mInstance = this;
    }

    public override void loadDatabase()
    {
        DBMap.setArraySize(5);

        DBMap.cr(0, BASETYPE_OVERWORLD, new cColor(0, 0, 0, 0), cCloud_2DRPG.BEHAVIOUR_CLOUDS, true, cAudioMusicTQ.mMusic_Overworld);
        mWorldMapIndex = 0;

        float alpha = 0.8f;

        for (int i = 1; i < 5; i++)
        {
            DBMap.cr(i, BASETYPE_DUNGEON, new cColor(0, 0, 0, alpha), cCloud_2DRPG.BEHAVIOUR_CLOUDS, false, cAudioMusicTQ.mMusic_Dungeon);
        }
        cUtil.log("Databse map TQ loaded! Total=" + DBMap.mTotal);
    }
}
