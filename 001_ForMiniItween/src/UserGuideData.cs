using System.Collections.Generic;

/// <summary>
/// The user guide's data: the team members it lends for the guide battle.
/// </summary>
public class UserGuideData
{
    public List<UserGuidePetData> member;
}
