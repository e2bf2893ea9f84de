// The avatar, and the house showing what was saved.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Dresses an avatar end to end. Each piece of clothing is a Picture tagged by category, with a
/// BoxCollider2D and a WearAvatar linked to the avatar and the WearControl; clicking one makes a
/// copy worn under the slot object with the matching tag. AvatarCategories shows one category at a
/// time. SaveClothes writes what is worn to the child's record and opens House, where Home then
/// shows the saved colours.
/// </summary>
public class AvatarTests : World
{
    AvatarCategories categories;
    WearControl wc;
    GameObject avatar;

    GameObject Cloth(string name, string tag)
    {
        var go = Picture(name);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>();
        var wear = go.AddComponent<WearAvatar>();
        wear.avatar = avatar;
        wear.wc = wc;
        return go;
    }

    void Click(GameObject cloth) => cloth.GetComponent<WearAvatar>().ClickCloth();

    [Fact]
    public void DressingTheAvatarIsSavedAndShownInTheHouse()
    {
        string child = Child();
        avatar = Picture("avatar");
        avatar.transform.localPosition = new Vector3(100, 200, 0);
        wc = Make<WearControl>();
        // The slot objects must exist before any click, as worn copies are put under the slot
        // found by tag.
        foreach (var slot in new[] { "pelo", "camisa", "pantalon", "sombrero", "complemento" }) Obj(slot).tag = slot;
        var hairs = new[] { Cloth("peinado_1", "hair"), Cloth("peinado_2", "hair") };
        var shirts = new[] { Cloth("camisa_1", "shirt"), Cloth("camisa_2", "shirt") };
        var trousers = new[] { Cloth("pantalon_1", "trousers") };
        var hats = new[] { Cloth("sombrero_1", "hat"), Cloth("sombrero_2", "hat") };
        var compl = new[] { Cloth("gafas1", "glasses"), Cloth("bufan1", "scarf"), Cloth("cintu1", "belt"), Cloth("zapat1", "shoes"), Cloth("quitar", "complement") };
        categories = Make<AvatarCategories>();
        categories.hairs = hairs; categories.shirts = shirts; categories.trousers = trousers;
        categories.hats = hats; categories.compl = compl;
        categories.colors = Obj("colors"); categories.blank = Obj("blank"); categories.fondo = Obj("fondo");
        var icon = Make<CategoryControl>("icon2");
        icon.ac = categories;
        Host.Frame();
        // Before a mode is chosen, no clothes and no blank are shown.
        Assert.False(shirts[0].activeSelf || hairs[0].activeSelf || categories.blank.activeSelf);

        icon.ClickMode();
        Assert.True(shirts.All(s => s.activeSelf) && categories.blank.activeSelf && categories.fondo.activeSelf);
        Assert.False(hairs[0].activeSelf || compl[0].activeSelf || categories.colors.activeSelf);
        // icon1 switches to hairs and shows the colour picker; icon5 shows every complement.
        categories.ClickCategory("icon1");
        Assert.True(hairs[1].activeSelf && categories.colors.activeSelf);
        Assert.False(shirts[0].activeSelf);
        categories.ClickCategory("icon5");
        Assert.True(compl.All(c => c.activeSelf));

        Click(shirts[0]);
        var first = wc.GetShirt();
        Click(shirts[1]);
        // Unity's == on the first copy is true once it has been destroyed, so a second shirt
        // replaces the first; Assert.Null would not see that.
        Assert.True(first == null);
        Assert.Equal("camisa_2(Clone)", wc.GetShirt().name);
        Assert.Equal(GameObject.FindGameObjectWithTag("camisa").transform, wc.GetShirt().transform.parent);
        // With the avatar at (100, 200, 0), the copy sits at (98, 185, -3) under the camisa slot.
        Assert.Equal(new Vector3(98, 185, -3), wc.GetShirt().transform.localPosition);
        // The worn copy's collider is off while the original stays clickable.
        Assert.False(wc.GetShirt().GetComponent<BoxCollider2D>().enabled);
        Assert.True(shirts[1].GetComponent<BoxCollider2D>().enabled);
        Assert.True(wc.IsOcuped(1));

        Click(hairs[1]);
        Click(trousers[0]);
        Click(hats[1]);
        Click(hats[0]);
        // After hats[1], clicking hats[0] leaves no hat, and the saved hat below is empty.
        Assert.True(wc.GetHat() == null);
        var blond = Cloth("blond", "haircolor");
        Click(blond);
        Assert.Equal(new Color(0.6415445f, 0.6698113f, 0.2116856f, 1), wc.GetHair().GetComponent<Image>().color);
        Click(Cloth("skin1", "skincolor"));
        Assert.Equal(0.8867924f, avatar.GetComponent<Image>().color.r);

        Click(compl[0]);
        Click(compl[3]);
        Assert.NotNull((object)wc.GetComplements()[0]);
        Click(compl[4]);
        // quitar clears every complement; the scarf clicked after it is the only one saved, in
        // compl2.
        Assert.All(wc.GetComplements(), c => Assert.True(c == null));
        Click(compl[1]);

        var save = Make<SaveClothes>();
        save.wc = wc;
        save.CallSave();
        Host.Settle();
        Assert.Equal("House", Scene);

        var record = Record(child);
        // Names are saved without the (Clone) suffix, and an empty slot as an empty string.
        Assert.Equal(("peinado_2", "camisa_2", "pantalon_1", ""), (record.hair, record.shirt, record.trousers, record.hat));
        Assert.Equal(("", "bufan1", "", ""), (record.compl1, record.compl2, record.compl3, record.compl4));
        Assert.Equal((0.6415445f, 0.6698113f, 0.2116856f), (record.haircolor_r, record.haircolor_g, record.haircolor_b));
        Assert.Equal((0.8867924f, 0.8117551f, 0.5981666f), (record.skincolor_r, record.skincolor_g, record.skincolor_b));

        var home = Home();
        Host.Settle();
        Assert.Equal(new Color(0.6415445f, 0.6698113f, 0.2116856f, 1), home.hair.GetComponent<Image>().color);
        Assert.Equal(new Color(0.8867924f, 0.8117551f, 0.5981666f, 1), home.avatar.GetComponent<Image>().color);
    }

    [Fact]
    public void ExitReturnsToTheHouse()
    {
        avatar = Picture("avatar");
        // The exit piece and SaveClothes.ClickExit both return to House; Avatar is loaded in
        // between so the second check shows a real move.
        Click(Cloth("exit", "exit"));
        Assert.Equal("House", Scene);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Avatar");
        Make<SaveClothes>().ClickExit();
        Assert.Equal("House", Scene);
    }
}
