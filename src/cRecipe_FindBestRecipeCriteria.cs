/// <summary>
/// Scratch holder for the recipe chosen so far by the best-recipe search and whether it matched the
/// craft type.
/// </summary>
public class cRecipe_FindBestRecipeCriteria
{
    public cRecipeData mRecipeFound;
    public bool mDoesMatchCraftType;
    public void reset()
    {
        mRecipeFound = null;
        mDoesMatchCraftType = false;
    }
    public void set( cRecipeData r, bool wasCraftTypeMatched )
    {
        mRecipeFound = r;
        mDoesMatchCraftType = wasCraftTypeMatched;
    }
}
