/*
 * Builds the wizard's first page from nothing but a title and one long text label. It has no logic
 * of its own and leaves Buttons at the None that the base constructor sets.
 */
namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// The wizard's first page: what the wizard does.
    /// </summary>
    public class WelcomePage : WizardPage
    {
        public WelcomePage()
        {
            Title = "Üdvözöljük";
            // The label starts at 100 and is 400 high, so it ends at 500. That is below the title
            // (35 to 75) and above the button row at 534.
            AddText("Ez a varázsló felkészíti számítógépét az interjú felvételére.\r\n\r\n" +
                "A következő lépésekben kipróbáljuk a hangszórót, kiválasztjuk és kipróbáljuk a mikrofont, " +
                "majd kiválasztjuk a kamerát és megnézzük a képét.\r\n\r\n" +
                "A beállításokat a Befejezés gombbal mentheti el; ezután a program minden indításkor " +
                "egyből az interjúval kezd. Ha később másik kamerát vagy mikrofont csatlakoztat, a varázsló " +
                "újra megjelenik.\r\n\r\n" +
                "Kérem, kattintson a Tovább gombra!", 100, 400);
        }
    }
}
