/*
 * Holds a reward as an array of actions, built from one to three actions or from up to three item
 * and quantity pairs turned into item-give actions. The bool constructor leaves the array null so
 * parseFromString can fill it. Saving writes the action count as an Int32 and then each action
 * through cAction, and loading reads them back in the same order.
 */
using System.IO;

public class cReward {
    public cAction[] mRewardActionArray;
    public string mName = "";
    public bool mIsActive;

    public cReward(cAction rewardAction1) {
        mRewardActionArray = new cAction[] { rewardAction1 };
    }

    //Loading
    public cReward(bool aboutToLoad) {

    }

    public cReward(cAction rewardAction1, cAction rewardAction2) {
        mRewardActionArray = new cAction[] { rewardAction1, rewardAction2 };
    }
    public cReward(cAction rewardAction1, cAction rewardAction2, cAction rewardAction3) {
        mRewardActionArray = new cAction[] { rewardAction1, rewardAction2, rewardAction3 };
    }
    public cReward(DBItemTQ.item id1, int quan1) {
        mRewardActionArray = new cAction[] { cAction.crItemGive(id1, quan1) };
    }
    public cReward(DBItemTQ.item id1, int quan1, DBItemTQ.item id2, int quan2) {
        mRewardActionArray = new cAction[] { cAction.crItemGive(id1, quan1), cAction.crItemGive(id2, quan2) };
    }
    public cReward(DBItemTQ.item id1, int quan1, DBItemTQ.item id2, int quan2, DBItemTQ.item id3, int quan3) {
        mRewardActionArray = new cAction[] { cAction.crItemGive(id1, quan1), cAction.crItemGive(id2, quan2), cAction.crItemGive(id3, quan3) };
    }


    public string getName() {
        // The name field is passed by reference to the text helper, which returns the displayed
        // name.
        return cTextCol.reward(ref mName);
    }



    public void toSaveString(BinaryWriter writer) {
        // The array must be set before saving; the loading constructor leaves it null until a
        // parse.
        writer.Write(mRewardActionArray.Length);
        for (int j = 0; j < mRewardActionArray.Length; j++) {
            cAction.toSaveString(mRewardActionArray[j], writer);
        }
    }

    public bool parseFromString(BinaryReader reader) {
        // Any exception during reading returns false, and the array may then be left allocated
        // with its remaining entries null.
        try {
            int total = reader.ReadInt32();
            mRewardActionArray = new cAction[total];
            for (int j = 0; j < total; j++) {
                mRewardActionArray[j] = cAction.parseFromString(reader);
            }
        }
        catch {
            return false;
        }
        return true; //NO NEED TO APPLY REWARD FOR NOW, justload
    }


}
