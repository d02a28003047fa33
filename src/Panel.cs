/*
 * Identifies UI panels by screen area: title, lobby and in-game groups numbered 1 to 17 in that
 * order, with None = 0 meaning no panel.
 */
namespace RALNEZO
{
    public enum Panel
    {
        None = 0,
        TitleMain = 1,
        TitleLogIn = 2,
        LobbyTop = 3,
        LobbyVehicleInfo = 4,
        LobbyPlayerInfo = 5,
        LobbyAction = 6,
        LobbyButtom = 7,
        LobbyChat = 8,
        LobbyPostBox = 9,
        LobbyGarage = 10,
        LobbyShop = 11,
        LobbyWorld = 12,
        LobbyStage = 13,
        IngameMain = 14,
        IngameMenu = 15,
        IngameOption = 16,
        IngameScoreBoard = 17,
    }
}
