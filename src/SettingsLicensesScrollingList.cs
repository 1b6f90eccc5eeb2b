//##########################################################

// The licence texts live in the scene.
public class SettingsLicensesScrollingList : ScrollingList {
}
