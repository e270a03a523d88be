/*
 * Boots the game and checks that five animation entries load with their atlases, and that entering
 * the slots screen hands those same atlas objects to the slot controller. It also checks that an
 * atlas whose loaded root carries a different name from the one requested is dropped.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

public class AtlasTests
{
    /// <summary>
    /// Single throws when no entry or more than one entry has this atlas name, so each lookup here
    /// relies on the names being unique.
    /// </summary>
    static AnimationInfo Entry(string atlasName)
    {
        return ResourcesManager.instance.animations.Single(a => a.atlas_name == atlasName);
    }

    [Fact]
    public void Boot_loads_the_atlases_and_the_slots_screen_sets_its_own()
    {
        Game.Boot();
        Assert.Equal(5, ResourcesManager.instance.animations.Count);
        Assert.Equal("AnimBonusAtlas", Entry("AnimBonusAtlas").atlas.name);

        Game.Input("lobby on_button_play");

        UISlotController slot = UISlotController.instance;
        // Assert.Same checks identity, not equal names, so the slots screen must reuse the loaded
        // atlas object rather than hold a copy.
        Assert.Same(slot.bonusAtlas, Entry("AnimBonusAtlas").atlas);
        Assert.Same(slot.scatAtlas, Entry("AnimScatterAtlas").atlas);
        Assert.Same(slot.wildAtlas, Entry("AnimWildAtlas").atlas);
        Assert.Equal(55f, Entry("AnimWildAtlas").dy);
    }

    [Fact]
    public void Only_a_named_atlas_of_the_same_name_is_kept_and_other_names_keep_theirs()
    {
        Game.Boot();
        Game.Input("lobby on_button_play");

        AnimationInfo symbols = Entry("AnimSymbolsAtlas");
        Assert.Equal("AnimSymbolsAtlas", symbols.atlas.name);
        Assert.Equal(0f, symbols.dy);
        Assert.Null(Entry("").atlas);

        // The prefab is registered under one name, but its root is renamed. The loaded atlas's
        // name then no longer matches the requested one, and the test expects DownloadAtlas to
        // leave atlas null.
        Resources.RegisterPrefab("AnimRenamedAtlas", root =>
        {
            root.name = "OtherAtlas";
            root.AddComponent<UIAtlas>();
        });
        var renamed = new AnimationInfo(new JSON("{\"atlas\":\"AnimRenamedAtlas\"}"));
        renamed.DownloadAtlas();
        Assert.Null(renamed.atlas);
    }
}
