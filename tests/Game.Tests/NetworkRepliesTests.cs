/*
 * Feeds JSON reply strings straight into ResponseFactory.HandleResponse with a request type, then
 * checks which response class comes back and which fields it fills, with no server or engine
 * involved. It also checks SecretItem's rating, and round-trips request parameters through
 * RequestFactory and JsonFx.
 */
using Xunit;

/// <summary>
/// Replies read through the game's own ResponseFactory into the classes EventCenter casts to, and
/// the parameters the controllers read back from a sent request.
/// </summary>
public class NetworkRepliesTests
{
    [Fact]
    public void EvolutionReplyUnpacksTheNewPetsSkills()
    {
        // The "pet_skill" object becomes easySkill, with "com" giving the skill id and "l" its
        // level; the empty "own" array comes out as null.
        string reply = "{\"status\":0,\"act\":34,\"data\":[{\"ur_petid\":77,\"add\":[1,2,3,4],\"needcoin\":500,"
            + "\"pet_skill\":{\"cap\":5,\"com\":9,\"l\":2,\"e\":30,\"n\":1,\"own\":[]}}]}";
        PetEvolutionResponse response = ResponseFactory.HandleResponse(RequestType.PET_EVOLUTION, reply) as PetEvolutionResponse;

        Assert.NotNull(response);
        Evolution evolution = response.data[0];
        Assert.Equal(77, evolution.ur_petid);
        Assert.Equal(5, evolution.easySkill.cap);
        Assert.Equal(9, evolution.easySkill.com.id);
        Assert.Equal(2, evolution.easySkill.com.level);
        Assert.Null(evolution.easySkill.own);
    }

    [Fact]
    public void PowerBottleReplyNamesTheBottleAndTheEnergy()
    {
        // The data array is positional: the first number is the bottle's id and the second the
        // energy gained.
        UsePowerResponse response = ResponseFactory.HandleResponse(RequestType.USE_POWER, "{\"status\":0,\"data\":[6002,15]}") as UsePowerResponse;

        Assert.Equal(6002, response.powerId);
        Assert.Equal(15, response.powerInc);
    }

    [Fact]
    public void ShopReplyIsReadByItsKind()
    {
        // One request type, BUY_ITEM, yields GetShopResp1, 2 or 3 depending on data.type in the
        // reply.
        Assert.IsType<GetShopResp1>(ResponseFactory.HandleResponse(RequestType.BUY_ITEM, "{\"status\":0,\"data\":{\"type\":1,\"data\":1000,\"propId\":2}}"));
        Assert.IsType<GetShopResp3>(ResponseFactory.HandleResponse(RequestType.BUY_ITEM, "{\"status\":0,\"data\":{\"type\":3,\"nm\":2,\"data\":{\"shopId\":5,\"stone\":20}}}"));
        GetShopResp2 items = ResponseFactory.HandleResponse(RequestType.BUY_ITEM,
            "{\"status\":0,\"data\":{\"type\":2,\"nm\":1,\"propId\":7,\"data\":[{\"ur_petid\":3,\"pet_num\":3001,\"pet_skill\":{\"cap\":1,\"com\":2,\"l\":1,\"e\":0,\"n\":0}}]}}") as GetShopResp2;
        Assert.Equal(3001, items.data.data[0].pet_num);
        Assert.NotNull(items.data.data[0].easySkill);
    }

    [Fact]
    public void LimitedTimePurchaseErrorStillHasWhatEventCenterReads()
    {
        LimitedTimePurchaseResponse response = ResponseFactory.HandleResponse(RequestType.LIMITED_TIME_PURCHASE, "{\"status\":1,\"errorCode\":4008}") as LimitedTimePurchaseResponse;

        Assert.Equal(Response.ERROR, response.status);
        // Even an error reply leaves data.at non-null, so code that reads it on failure does not
        // meet null.
        Assert.NotNull(response.data.at);
    }

    [Fact]
    public void SecretItemIsRatedLikeAnOwnedPet()
    {
        SecretItem item = new SecretItem();
        item.pet_hp = 1000;
        item.pet_recover = 300;
        item.pet_attack = 300;
        item.pet_speed = 100;
        // (70 + 99.9 + 99.9 + 50) × 0.8 without a passive skill
        Assert.Equal(256, item.getGs());
        item.pet_add = new int[] { 1, 0, 0, 0 };
        // one HP bonus point counts 20 HP: (71.4 + 99.9 + 99.9 + 50) × 0.8
        Assert.Equal(257, item.getGs());
    }

    [Fact]
    public void ControllersReadTheSentParametersBack()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.PET_UPGRADE, new PetUpgradeParam(12, 40, new int[] { 41, 42 }, 1));
        // paramToJson serializes the parameter object, and deserializing it gives back the fields
        // a controller reads once the reply arrives.
        PetUpgradeParam param = JsonFx.Json.JsonReader.Deserialize<PetUpgradeParam>(request.paramToJson());

        Assert.Equal(40, param.up_petid);
        Assert.Equal(1, param.type);
        Assert.Equal(new int[] { 41, 42 }, param.mat_petList);

        Request apply = RequestFactory.instanceHttpRequest(RequestType.HANDLE_APPLY, new HandleApplyParam(12, 99, 1));
        // Only the yes_no flag is checked for the apply request.
        Assert.Equal(1, JsonFx.Json.JsonReader.Deserialize<HandleApplyParam>(apply.paramToJson()).yes_no);
    }
}
