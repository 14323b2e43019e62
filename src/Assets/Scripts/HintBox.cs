/*
 * Runs a chain of tutorial hint boxes. Each box keeps the ID of the step that should follow it.
 * When OK is clicked, ClickOK looks that ID up in a large switch, asks GameManager.GenHintBox for
 * the matching follow-up box, and then destroys itself. The follow-up call passes an arrow
 * direction, two coordinates, the hint text, an arrow label and the ID after that. PositionBox,
 * SetArrows, SetText and SetupNextHint are small setters for this box's transform, arrow, text and
 * stored ID. A box should be set up through them before its OK button is used. An ID with no
 * matching case ends the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// MonoBehaviour that sits on a single hint-box object. It owns that box's UI references and the ID
/// it will hand on when dismissed. A box holds just one step: moving to the next step always means
/// a new object and the destruction of this one, never reuse.
/// </summary>
public class HintBox : MonoBehaviour
{
   /// <summary>
   /// Transform that PositionBox moves. Only its local x and y are written, so its placement is
   /// relative to its parent.
   /// </summary>
   public Transform hintBox;
   /// <summary>
   /// Arrow objects, indexed by the integer value of ArrowDir. SetArrows only ever activates one,
   /// so each should start inactive. The array must be long enough for every direction that is
   /// used, other than none.
   /// </summary>
   public Transform[] arrows;
   /// <summary>
   /// Labels that pair with arrows by index: arrowLabels[i] must be the label of arrows[i], because
   /// SetArrows uses one index for both arrays.
   /// </summary>
   public TextMeshProUGUI[] arrowLabels;
   /// <summary>
   /// Body text of the hint, written only by SetText.
   /// </summary>
   public TextMeshProUGUI hintText;
   /// <summary>
   /// Scene GameManager. ClickOK uses it to spawn the next box and, on the default path, to clear
   /// its hintBoxActive flag. It must be assigned before OK is clicked, or every path fails on it.
   /// </summary>
   public GameManager GM;
   /// <summary>
   /// Step to show after this one, read once by ClickOK. It is set by SetupNextHint or in the
   /// inspector. Zero, and any value without a case below, ends the tutorial instead of showing
   /// another box.
   /// </summary>
   public int nextHintID;

   /// <summary>
   /// Dismisses this hint and advances the tutorial. Each numbered case makes exactly one
   /// GM.GenHintBox call, whose last argument is the ID the new box will later switch on. For
   /// example, a box holding 9 spawns the step passing 10, and that box's OK spawns the step
   /// passing 11. The switch therefore acts as a lookup table of linked steps, and the order of
   /// cases in the source has no effect.
   /// </summary>
   public void ClickOK()
   {
      // Matching is on exact integer values, so IDs need not be consecutive or grouped: 1231,
      // 19999 and 2403 sit beside small two-digit values. Adding a step means adding a case and
      // making an earlier step's last argument point at it.
      switch (nextHintID)
      {
         // Chain 9→10→…→18 runs through one panel in order. No case here passes 9 as a next ID, so
         // the chain has to be entered from outside this switch by a box holding 9.
         case 9:
            GM.GenHintBox(ArrowDir.right, 0f, -50f, "This is the area details pane.  It shows all the information you'd ever like to know about any particular area.", "Look\nHere", 10);
            break;
         case 10:
            GM.GenHintBox(ArrowDir.right, 138f, 271f, "Perhaps most importantly, this box shows you the average enemy damage, block, and stats for this map.  Use this as a survival guide.", "Look\nHere!", 11);
            break;
         case 11:
            GM.GenHintBox(ArrowDir.right, 13f, -52f, "Basic info like map zones and size can be seen here - larger maps will take more time to explore", "Look\nHere!", 12);
            break;
         case 12:
            GM.GenHintBox(ArrowDir.left, 51f, -52f, "This is the additional info panel.  Right now it is showing bonuses you'll get by exploring this map repeatedly.", "Look\nHere!", 13);
            break;
         case 13:
            GM.GenHintBox(ArrowDir.upLeft, -187f, 122f, "More in depth map stats can be found here, like how long you've spent on the map, what you've gained, and what enemies are there.", "Look\nHere!", 14);
            break;
         case 14:
            GM.GenHintBox(ArrowDir.upLeft, -56f, 122f, "This button will show you all the different stuff you've acquired from the map and how many things you have yet to get", "Look\nHere!", 15);
            break;
         case 15:
            GM.GenHintBox(ArrowDir.down, 513f, -6f, "Each time you explore a map you'll gain map exploration and portal knowledge - how much of each is shown here", "Look\nHere!", 16);
            break;
         case 16:
            GM.GenHintBox(ArrowDir.none, 513f, -6f, "map exploration is map based and by gaining it you get additional bonuses you can see on the left side panel", "Look\nHere!", 17);
            break;
         case 17:
            GM.GenHintBox(ArrowDir.none, 513f, -6f, "Portal knowledge is a global value that will unlock more maps and fuel various upgrades", "Look\nHere!", 18);
            break;
         // Step 18 hands on 19999 rather than 19. That keeps this chain apart from the 19–23
         // chain, so finishing this panel does not run into those unrelated steps.
         case 18:
            GM.GenHintBox(ArrowDir.down, 517f, -79f, "Rewards for competing a map are shown here.  First time completions provide greater rewards and often unlock something.", "Look\nHere!", 19999);
            break;
         // Last step of the 9-based chain. Its next ID of 0 has no case, so the box it creates
         // goes to the default branch when dismissed.
         case 19999:
            GM.GenHintBox(ArrowDir.down, 520f, -193f, "When you're ready, click here to start exploring this overworld", "Click\nHere!", 0);
            break;
         // Case 20 is written before 19, but the lookup is by value, so the chain still runs
         // 19→20→21→22→23. 18 points at 19999, so none of these steps is reached from the previous
         // chain.
         case 20:
            GM.GenHintBox(ArrowDir.upLeft, -432f, 171f, "Click this icon to see a summary of Fortress stuff and buy upgrades - you can do this with all future features as well", "Look\nHere", 21);
            break;
         case 19:
            GM.GenHintBox(ArrowDir.up, 254f, 132f, "Here is your available building space - you need space to build stuff.  If you're running out, you need to clear some tunnels using that button to the right.", "Look\nHere", 20);
            break;
         case 21:
            GM.GenHintBox(ArrowDir.up, -109f, 121f, "This is the fortress XP bar.  The fortress gains levels by building and producing stuff.  Levels earn upgrade points.", "Look\nHere", 22);
            break;
         case 22:
            GM.GenHintBox(ArrowDir.up, -539f, 133f, "This is the fortress name, right click it to change it to some other random name", "Look\nHere", 23);
            break;
         case 23:
            // An empty label with a real arrow direction. Whatever the label text is, SetArrows
            // still turns the up arrow on, so only the label's text is blank.
            GM.GenHintBox(ArrowDir.up, 230f, 56f, "Now click this button to switch to utility buildings where you can find the Tavern", "", 0);
            break;
         // Chain 24→25→26→27, ending with 27 handing on 0.
         case 24:
            GM.GenHintBox(ArrowDir.down, 243f, 272f, "These boxes show the resources (and sometimes items) required to build this", "Look\nHere", 25);
            break;
         case 25:
            GM.GenHintBox(ArrowDir.down, 358f, 0f, "This shows how much space the building requires", "Look\nHere", 26);
            break;
         case 26:
            GM.GenHintBox(ArrowDir.down, 50f, -10f, "This shows how much time it will take to build", "Look\nHere", 27);
            break;
         case 27:
            GM.GenHintBox(ArrowDir.downRight, 215f, -37f, "Now click the constuct button to... uh... start construction on that building", "", 0);
            break;


         // A one-step hint. Nothing in this switch hands on 31, and its own next ID of 0 ends the
         // chain after it.
         case 31:
            GM.GenHintBox(ArrowDir.down, 346f, 149f, "You found the dungeon while adventuring in the overworld - click here to select it", "", 0);
            break;
         // Step 30 goes straight to 32, so 31 is skipped. That leaves 31 to be shown only on its
         // own.
         case 30:
            GM.GenHintBox(ArrowDir.right, 11f, -108f, "This shows the size of the dungeon and what you need to do to clear it - pay attention!", "Look\nHere", 32);
            break;
         case 32:
            GM.GenHintBox(ArrowDir.down, 524f, -164f, "Click here to delve into the dungeon when you're ready - you should be able to solo this one", "", 0);
            break;
         // Chain 33→34→35→37→0. Step 35 hands on 37, so case 36 never appears in this sequence.
         case 33:
            GM.GenHintBox(ArrowDir.down, -576f, -165f, "Track your progress on completion goals here - must have all green checks to complete the dungeon", "Look\nHere", 34);
            break;
         case 34:
            GM.GenHintBox(ArrowDir.down, 251f, -121f, "You will find dungeon tickets in various ways and then you can spend them on ways to make your dungeon run easier", "Look\nHere", 35);
            break;
         case 35:
            GM.GenHintBox(ArrowDir.down, 236f, -211f, "If you must flee, use this button.  The dungeon will reset to a new random configuration and you will have to start over!", "Look\nHere", 37);
            break;
         case 37:
            GM.GenHintBox(ArrowDir.down, -202f, -39f, "Finally, note that your current location is shown here", "Look\nHere", 0);
            break;
         // Standalone step: nothing here points to 36, and its next ID is 0.
         case 36:
            GM.GenHintBox(ArrowDir.right, -344f, -159f, "For each event, you have choices - success is based on the stat shown and number is how the value of that stat afffects the success chance", "Look\nHere", 0);
            break;
            
         // Chain 40→41→…→45. Step 45 uses ArrowDir.none at 0,0 with the label "Note!". SetArrows
         // returns early for none, so that label would not be written to any arrow.
         case 40:
            GM.GenHintBox(ArrowDir.up, 168f, 129f, "You can see other types of items by using these buttons", "Look\nHere", 41);
            break;
         case 41:
            GM.GenHintBox(ArrowDir.up, 168f, 133f, "This button will take you to the materials inventory.  Materials are enemy drops, often referred to as loot.", "Look\nHere", 42);
            break;
         case 42:
            GM.GenHintBox(ArrowDir.up, 330f, 133f, "This button will take you to the weird items inventory.  Weird items don't really fit anywhere else.", "Look\nHere", 43);
            break;
         case 43:
            GM.GenHintBox(ArrowDir.up, 484f, 133f, "This button will take you to the special items inventory.  Those items can used at any time for special benefits.", "Look\nHere", 44);
            break;
         case 44:
            GM.GenHintBox(ArrowDir.right, 5f, 133f, "Click an item here to move it to the adventure bag.  Only items in the adventure bag will be used during combat.  Click an item in the bag to remove them.", "Click\nHere", 45);
            break;
         case 45:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "IMPORTANT!  You cannot add/remove items to the adventure bag while in a dungeon or infinity portal, make sure you have what you need before entering!", "Note!", 0);
            break;
         // Two-step chains follow the same pattern: 50→51, 60→61 and 70→71, each ending in 0.
         case 50:
            GM.GenHintBox(ArrowDir.up, 61f, 202f, "Blacksmith resources that you gain from salvaging will be displayed in this area whenever you visit the Blacksmithery", "Look\nHere", 51);
            break;
         case 51:
            GM.GenHintBox(ArrowDir.upLeft, -436f, 172f, "Click the feature icon to see all your Blacksmithery bonuses and to spend your upgrade points", "Click\nHere", 0);
            break;
         case 60:
            GM.GenHintBox(ArrowDir.down, 0f, 173f, "Training is how to improve those abilities, but a foreman will train more slowly for each thing currently being built", "Look\nHere", 61);
            break;
         case 61:
            GM.GenHintBox(ArrowDir.right, 402f, 74f, "You'll get other foremen, shown here.  you can change your head foremen whenever, but the demoted one will pout for a while", "Look\nHere", 0);
            break;
         case 70:
            GM.GenHintBox(ArrowDir.upRight, 177f, 0f, "Acquire more portal knowledge to unlock new worlds to explore", "Look\nHere", 71);
            break;
         case 71:
            // Here the arrow is none and the label is empty, and the coordinates repeat those of
            // step 70. The follow-up box sits where the previous one did, without a pointer.
            GM.GenHintBox(ArrowDir.none, 177f, 0f, "Spending portal knowledge doesn't affect this, so feel free to spend your portal knowledge", "", 0);
            break;
         // Chain 90→91→92. Case 93 is separate: nothing hands on 93, and it ends with 0.
         case 90:
            GM.GenHintBox(ArrowDir.down, -272f, -64f, "Once you select a hero, click here to hire them - costs go up for each hero and rarer heroes cost more to hire.", "Look\nHere", 91);
            break;
         case 91:
            GM.GenHintBox(ArrowDir.up, 265f, 123f, "When this timer reaches 0, these heroes will leave and new ones will arrive", "Look\nHere", 92);
            break;
         case 92:
            GM.GenHintBox(ArrowDir.left, -289f, -322f, "This box shows you the current odds for hero rarities to show up.  Increase the max rarity by upgrading the tavern.", "Look\nHere", 0);
            break;
         case 93:
            GM.GenHintBox(ArrowDir.none, 162f, -97f, "You can hire them at any time during that 5 days, but if you pressgang another hero, the current one will be gone forever", "Look\nHere", 0);
            break;
         // 100→101 ends in 0, and the separate chain 102→103→104→105 also ends in 0. No case links
         // 101 to 102.
         case 100:
            GM.GenHintBox(ArrowDir.upLeft, -429f, 179f, "As with all features, click the feature icon to see bonuses and additional information about expeditions", "Look\nHere", 101);
            break;
         case 101:
            GM.GenHintBox(ArrowDir.up, -148f, -363f, "This is your first expedition team - click the button to choose an expedition for it to go on or click anywhere else to manage the team", "Look\nHere", 0);
            break;
         case 102:
            GM.GenHintBox(ArrowDir.up, -486f, -21f, "You can assign workers to a team to help it out, but only when the team is preparing for or not on an expedition", "Look\nHere", 103);
            break;
         case 103:
            GM.GenHintBox(ArrowDir.left, 332f, -209f, "Use upgrade points on these 9 upgrades - consider using different teams to specialize", "Look\nHere", 104);
            break;
         case 104:
            GM.GenHintBox(ArrowDir.downLeft, 312f, -156f, "Unlike the other upgrades, this has a drawback.  Armaments will improve your success chance but reduces speed and increases cost.", "Look\nHere", 105);
            break;
         case 105:
            GM.GenHintBox(ArrowDir.up, 57f, -141f, "You can use platinum mullets to reset the upgrades - this will get more expensive each time you do it", "Look\nHere", 0);
            break;
         // Cases 110 and 112 are single steps ending in 0. No case 111 or 113 exists, so a box
         // holding either of those would go to the default branch.
         case 110:
            GM.GenHintBox(ArrowDir.up, -283f, -28f, "Click the hero whose activity you want to change - this one is doing nothing, so let's change that", "Click\nHere", 0);
            break;
         case 112:
            GM.GenHintBox(ArrowDir.up, 106f, -194f, "Here are all the currently available activities - you should choose Exploring to give your first hero some help, but it is up to you", "Look\nHere", 0);
            break;
         // Chain 114→115→116→0.
         case 114:
            GM.GenHintBox(ArrowDir.up, 92f, -111f, "Equippable skills will be shown here and if you click on them, you'll be given the option to equip them.", "Look\nHere", 115);
            break;
         case 115:
            GM.GenHintBox(ArrowDir.down, 92f, -67f, "Unequippable skills (default skills of other classes) are shown here for your viewing pleasure.", "Look\nHere", 116);
            break;
         case 116:
            GM.GenHintBox(ArrowDir.downLeft, -251f, -214f, "Later, when you have lots of skills, you can set up custom loadouts and save and switch between them with this button.", "Look\nHere", 0);
            break;
         // Chain 120→121→122→123→0. Step 120 uses ArrowDir.none at 0,0, so its "Look\nHere" label
         // does not reach an arrow through SetArrows.
         case 120:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "You'll earn and spend market credits in a variety of ways in these various shops.", "Look\nHere", 121);
            break;
         case 121:
            GM.GenHintBox(ArrowDir.upRight, 351f, -92f, "This is the A Cheese Mintery where you can view achievement requirements and rewards", "Look\nHere", 122);
            break;
         case 122:
            GM.GenHintBox(ArrowDir.up, 30f, -146f, "This is the Mulleteria where you can spend your Dragon Mullets for rad upgrades and bonuses.", "Look\nHere", 123);
            break;
         case 123:
            GM.GenHintBox(ArrowDir.upLeft, -257f, -85f, "For now, let's visit Quester's Fest", "Click\nHere", 0);
            break;
         // The four-digit IDs 1231–1234 form their own chain, although they sit between the 120s.
         // They match only exact values, so they cannot collide with 123 or 124.
         case 1231:
            GM.GenHintBox(ArrowDir.up, 148f, 196f, "This is your quest crest amount.  Earn them by completing quests.", "Look\nHere", 1232);
            break;
         case 1232:
            GM.GenHintBox(ArrowDir.upRight, 388f, 31f, "These timers show you when quests will reset and when you'll gain flushes - flushes are capped at 10 or your Fest level, whichever is higher", "Look\nHere", 1233);
            break;
         case 1233:
            GM.GenHintBox(ArrowDir.up, -203f, -13f, "Click here to enter the crest store and spend your crests", "Click\nHere", 1234);
            break;
         case 1234:
            GM.GenHintBox(ArrowDir.right, -502f, 23f, "Click on any quest to see more details, claim it, or flush it (reject it for a new one)", "", 0);
            break;
         // Chain 124→125→126→127→128→0.
         case 124:
            GM.GenHintBox(ArrowDir.upRight, -36f, -161f, "This is the exchange rate box.  You can do 2 things at the Alchemist: transmute and transmogrify", "Look\nHere", 125);
            break;
         case 125:
            // A step can have no arrow and an empty label and still carry a non-zero next ID. The
            // chain goes on to 126 even though this box points at nothing.
            GM.GenHintBox(ArrowDir.none, -36f, -161f, "Transmuting is converting a type of resource to a higher or lower tier of the same type.", "", 126);
            break;
         case 126:
            GM.GenHintBox(ArrowDir.none, -36f, -161f, "Transmogrifying is converting a resource of one type into a resource of another type at the same tier.", "", 127);
            break;
         case 127:
            GM.GenHintBox(ArrowDir.upRight, -36f, -161f, "Transmuting and transmogrifying have their own speeds and costs that you can see in this box", "Look\nHere", 128);
            break;
         case 128:
            GM.GenHintBox(ArrowDir.upLeft, -358f, -163f, "To get started, click your vat to decide what to load it with and what to convert it to", "Click\nHere", 0);
            break;

         case 129:
            // Step 129 hands on 131. Case 130 hands on 129, so starting at 130 gives
            // 130→129→131→0, while starting at 129 skips 130. Nothing here passes 130 as a next
            // ID.
            GM.GenHintBox(ArrowDir.up, -213f, 128f, "This is your apothecary level.  Just about anything you do here will give you apothecary XP and each level will give you 2 upgrade points.", "Look\nHere", 131);
            break;
         case 130:
            GM.GenHintBox(ArrowDir.up, 189f, 120f, "These are upgrade points, used to upgrade the apothecary in the upgrade screen", "Look\nHere", 129);
            break;
         case 131:
            GM.GenHintBox(ArrowDir.downRight, -441f, 113f, "Go ahead and click on any function to see what you can do there.", "Click\nThese", 0);
            break;
         case 132:
            // Cases 132 and 133 are single steps ending in 0.
            GM.GenHintBox(ArrowDir.right, 121f, 29f, "The items here will refresh when this timer reaches zero.  Speed this process up and get more and better items through upgrades on the upgrade screen.", "Look\nHere", 0);
            break;
         case 133:
            GM.GenHintBox(ArrowDir.left, 139f, -33f, "Once something is stored, you can retrieve it by clicking on it over here and choosing how many to bring back.  Storing items costs 1 apothecary credit per hour per item.", "Look\nHere", 0);
            break;
         case 134:
            // Chain 134→135→0.
            GM.GenHintBox(ArrowDir.left, -11f, 26f, "You'll see the output item of that function (if any) here and below, the expected amount, duration, and cost of the procedure.", "Look\nHere", 135);
            break;
         case 135:
            GM.GenHintBox(ArrowDir.down, -118f, 9f, "Finally, adjust how many you want to concentrate or distill by entering the quantity in this box or using the buttons and then press 'Load Distiller'", "Look\nHere", 0);
            break;
         case 136:
            // Cases 136 and 137 make identical calls. Either ID shows the same box and then ends
            // the chain.
            GM.GenHintBox(ArrowDir.down, 0f, 164f, "Use your upgrade points to upgrade one of these 9 things.  See more info about each upgrade by hovering over the ? icon.", "Look\nHere", 0);
            break;
         case 137:
            GM.GenHintBox(ArrowDir.down, 0f, 164f, "Use your upgrade points to upgrade one of these 9 things.  See more info about each upgrade by hovering over the ? icon.", "Look\nHere", 0);
            break;

         case 160:
            // 160→161→0. The separate chain 162→163→…→168 also ends in 0.
            GM.GenHintBox(ArrowDir.upLeft, -433f, 164f, "As with most features, you can click here to see feature bonuses and upgrades", "Click\nOne", 161);
            break;
         case 161:
            GM.GenHintBox(ArrowDir.left, 166f, -182f, "This is your artifact shelf where you can see all your available artifacts.  Click one to see details about it and so we can start charging it.", "Click\nOne", 0);
            break;
         case 162:
            GM.GenHintBox(ArrowDir.left, -310f, 175f, "This bar shows how much charge the artifact has compared to how much it needs.  It wil fill over time if the artifact is charging", "Look\nHere", 163);
            break;
         case 163:
            GM.GenHintBox(ArrowDir.left, 29f, 124f, "This is the bonus the artifact provides.  It is always on.  This will increase when you level up the artifact, which you can do after it is fully charged.", "Look\nHere", 164);
            break;
         case 164:
            GM.GenHintBox(ArrowDir.left, 39f, 33f, "These are the gem affinities for the artifact.  If you use a gem other than these, the artifact will charge much more slowly.", "Look\nHere", 165);
            break;
         case 165:
            // Step 165 keeps step 164's coordinates and uses no arrow. The box stays put while its
            // text changes.
            GM.GenHintBox(ArrowDir.none, 39f, 33f, "Left click these to show the gem status screen.  Right click to instantly start charging this artifact in that gem if it is unlocked.", "Look\nHere", 166);
            break;
         case 166:
            GM.GenHintBox(ArrowDir.left, 155f, -311f, "When an artifact is fully charged, this area will show the cost to upgrade it and give you option to do so.", "Look\nHere", 167);
            break;
         case 167:
            GM.GenHintBox(ArrowDir.right, -56f, -83f, "This is the artifact charging area.  Right now you only have the red gem - eventually you get 7 more", "Look\nHere", 168);
            break;
         case 168:
            GM.GenHintBox(ArrowDir.right, 77f, 58f, "This gem is not enabled.  Click this line to enable it and get charge running from the prism to the gem.", "Click\nHere", 0);
            break;
         case 169:
            // Standalone step 169, ending in 0.
            GM.GenHintBox(ArrowDir.right, 48f, 228f, "For now, let's load this gem with an artifact and start charging it.  Click the gem to bring up a new panel", "Click\nHere", 0);
            break;

         case 180:
            // Chain 180→181→182→183→0. A separate chain 184→185→186→0 follows, and 188 is a single
            // step. No case 187 exists.
            GM.GenHintBox(ArrowDir.up, 156f, 130f, "Reseach needs funding - this is your current funding -you got some for free- You'll need to periodically add funds using mullets to keep research progressing.", "Look\nHere", 181);
            break;
         case 181:
            GM.GenHintBox(ArrowDir.up, 435f, 130f, "This shows how much funding you are using per hour and how long your current funding will last, if you are using any", "Look\nHere", 182);
            break;
         case 182:
            GM.GenHintBox(ArrowDir.upLeft, -424f, 161f, "You can click the funding icon or this feature icon to add funds or see more information about the research feature", "Look\nHere", 183);
            break;
         case 183:
            GM.GenHintBox(ArrowDir.left, 124f, -92f, "Research is conducted by teams and you currently have just one.  Click this research icon to see more about the team and start researching a project.", "Click\nHere", 0);
            break;
         case 184:
            GM.GenHintBox(ArrowDir.up, -51f, -27f, "Workers are assigned per team and help the team consume slurry faster, thus generating research progress faster", "Look\nHere", 185);
            break;
         case 185:
            GM.GenHintBox(ArrowDir.up, 34f, -321f, "These are team upgrades - until you get a few upgrade points, your team will be slow, but be patient and use these points wisely", "Look\nHere", 186);
            break;
         case 186:
            GM.GenHintBox(ArrowDir.down, 43f, 35f, "Before we can research a project, we need slurry.  Click the logs to start choosing what and how much to convert into slurry.", "Click\nHere", 0);
            break;
         case 188:
            GM.GenHintBox(ArrowDir.down, 0f, -65f, "Now click here to start researching this project - easy!  You can change projects whenever you want.  Be sure to keep slurry loaded!", "Click\nHere", 0);
            break;
            
         case 200:
            // Step 200 stands alone and ends in 0.
            GM.GenHintBox(ArrowDir.downLeft, -306f, -146f, "To receive a blessing, you must first give an offering.  Click here to see what offering and blessing options are available.", "", 0);
            break;
         case 201:
            // Chain 201→202→204→203→0. Step 202 hands on 204, and only 204 leads to 203, so 203 is
            // shown last even though its number is lower.
            GM.GenHintBox(ArrowDir.left, -249f, 279f, "These are your manual resets - you may use these to reset all available offerings by clicking the icon below", "Look\nHere", 202);
            break;
         case 202:
            GM.GenHintBox(ArrowDir.upRight, 284f, 67f, "When this timer reaches zero a random offering will be replaced with a new one", "Look\nHere", 204);
            break;
         case 203:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "When you make an offering, a new random offering will be generated to replace it.  That's it, blessings are really simple!", "", 0);
            break;
         case 204:
            GM.GenHintBox(ArrowDir.down, -522f, 0f, "You can prevent an offering from being reset by locking it - you can lock up to half (rounded down) of all offerings", "Look\nHere", 203);
            break;
         case 205:
            // Standalone step 205 with no arrow, ending in 0.
            GM.GenHintBox(ArrowDir.none, 17f, -19f, "Note that the duration of a renewed blessing is reduced 10% and once that duration gets below an hour, it can no longer be renewed", "Look\nHere", 0);
            break;

         case 210:
            // Chain 210→211→212→0.
            GM.GenHintBox(ArrowDir.up, 258f, -65f, "This box shows the study rate and current book of the selected hero.  Use the arrows at the bottom of the box to rotate through heroes", "Look\nHere", 211);
            break;
         case 211:
            GM.GenHintBox(ArrowDir.left, 208f, -198f, "These are account books - they have global effects beyond individual heroes and levels are shared.", "Look\nHere", 212);
            break;
         case 212:
            GM.GenHintBox(ArrowDir.right, -127f, -198f, "These are hero books - they affect individual heroes and each hero has a separate level on them.  Click on any book to see more details and to start studying", "Look\nHere", 0);
            break;

         case 220:
            // Chain 220→221→222→0.
            GM.GenHintBox(ArrowDir.up, -213f, 126f, "This is your garden level.  You gain XP by growing and discovering plants.  Levels will increase garden performance and unlock upgrades.", "Look\nHere", 221);
            break;
         case 221:
            GM.GenHintBox(ArrowDir.up, -156f, 224f, "Your unlocked plants and how much you have are shown here - right now you just have cobbed corn available but soon you will have more", "Look\nHere", 222);
            break;
         case 222:
            GM.GenHintBox(ArrowDir.left, -156f, -61f, "This is a garden plot.  It represents a space where you can grow plants.  Click the green arrow button and then the 'Manage' button.", "Look\nHere", 0);
            break;
         case 223:
            // Step 223 ends in 0. It is also reached from 227, which hands on 223, so 227 works as
            // a lead-in to it.
            GM.GenHintBox(ArrowDir.left, -13f, -146f, "Since the plot is idle, you should change what plant you are current growing", "Click\nHere", 0);
            break;
         case 227:
            // The <i>…</i> markup is passed through as plain characters. TextMeshPro treats such
            // tags as italic formatting when rich text is enabled on the receiving text component.
            GM.GenHintBox(ArrowDir.left, 112f, -146f, "You <i>could</i> choose to bioengineer new plants right now, but let's grow some first", "No\nClick!", 223);
            break;
         case 224:
            // Chain 224→225→228→226→0. Case 228 is placed before 226 in the order of the chain,
            // even though its number is higher.
            GM.GenHintBox(ArrowDir.left, -191f, -264f, "If the plot was not previously growing this plant, this is how long it takes for growth to start", "Look\nHere", 225);
            break;
         case 225:
            GM.GenHintBox(ArrowDir.left, -191f, -314f, "If the plot was growing this plant, it will take this long to start growing instead.", "Look\nHere", 228);
            break;
         case 228:
            GM.GenHintBox(ArrowDir.downLeft, -230f, -186f, "This is the base amount that will grow during each growth cycle - though after several cycles it will start to decrease", "Look\nHere", 226);
            break;
         case 226:
            GM.GenHintBox(ArrowDir.downLeft, -255f, -219f, "Now click 'Plant This Plant' to plant the plant and return to the previous window.", "Click\nHere", 0);
            break;

         case 501:
            // Step 501 ends in 0. Nothing in the switch hands on 502, so the long chain below
            // starts on its own.
            GM.GenHintBox(ArrowDir.upLeft, -298f, -13f, "Before you can remulletate, you must complete the ALPHA MULLET trial.  Click this button to learn more about what is required to do that.", "Click\nHere", 0);
            break;
         case 502:
            // Chain 502→503→516→504→505→506→507→508→509→510→511→514→512→513→0. Case 516 is placed
            // between 503 and 504, and 514 between 511 and 512. The numbers give no hint of this
            // order; only the last arguments do.
            GM.GenHintBox(ArrowDir.up, -409f, -138f, "You must reset your hero's level to remulletate.  The higher their level, the more prestige points you get.", "Look\nHere", 503);
            break;
         case 503:
            GM.GenHintBox(ArrowDir.up, -202f, -138f, "Resetting class levels is optional.  Resetting them will get you more points, but keeping them leaves your hero with more initial power.", "Look\nHere", 516);
            break;
         case 516:
            GM.GenHintBox(ArrowDir.up, 12f, -138f, "Resetting activity levels is optional.  Resetting them will get you more points, but keeping them makes your hero more immediately effective.", "Look\nHere", 504);
            break;
         case 504:
            GM.GenHintBox(ArrowDir.up, 219f, -8f, "Resetting skill levels is optional.  Resetting them will get you more points, but keeping them lets your hero be more effective in combat right away.", "Look\nHere", 505);
            break;
         case 505:
            GM.GenHintBox(ArrowDir.down, 37f, 173f, "These boxes are each a thing you can upgrade using your prestige points.  The first tab is for stats.", "Look\nHere", 506);
            break;
         case 506:
            GM.GenHintBox(ArrowDir.left, -213f, -103f, "This is the initial value.  Stat increases on level up are partially based on the initial value, so increasing this will result in stronger heroes as they level up", "Look\nHere", 507);
            break;
         case 507:
            GM.GenHintBox(ArrowDir.left, -397f, -45f, "This is how many times this stat has been upgraded in previous remulletations.  They will all be 0 right now, of course.", "Look\nHere", 508);
            break;
         case 508:
            GM.GenHintBox(ArrowDir.left, -230f, -181f, "This is how many points it costs to upgrade this once.  Each level costs more than the last.  Use the arrows to raise/lower how many times to upgrade each thing.", "Look\nHere", 509);
            break;
         case 509:
            GM.GenHintBox(ArrowDir.left, -72f, -181f, "This is how many total points are invested into this upgrade for this remulletation.", "Look\nHere", 510);
            break;
         case 510:
            GM.GenHintBox(ArrowDir.left, -65f, -96f, "This area will show how much the added levels will affect this item.  It will be blank until you increase the level.", "Look\nHere", 511);
            break;
         case 511:
            GM.GenHintBox(ArrowDir.left, 15f, -170f, "Once levels are added, a button will appear here that you can use to reset all added levels to zero", "Look\nHere", 514);
            break;
         case 512:
            // Step 512 has no arrow at 0,0 and hands on 513, the last step of the chain.
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "If you want to reset all upgrades quickly, change your hero - that will zero out all selected upgrades ", "Click\nHere", 513);
            break;
         case 513:
            GM.GenHintBox(ArrowDir.up, -403f, -203f, "Let's check out the options on the damage and defense tab.", "Click\nHere", 0);
            break;

         case 514:
            // Step 514 is placed in the chain after 511 and before 512. It keeps 511's coordinates
            // without an arrow.
            GM.GenHintBox(ArrowDir.none, 15f, -170f, "Note that you cannot remove previous bought upgrades - once a hero remulletates, chosen upgrades are permanent", "Look\nHere", 512);
            break;

         case 520:
            // Chain 520→521→0. After it come 531→533→0 and the single step 540. No case 530 or 532
            // exists.
            GM.GenHintBox(ArrowDir.left, -70f, -109f, "These upgrades are all multiplicative with others of the same type, so that means they're good!", "Look\nHere", 521);
            break;
         case 521:
            GM.GenHintBox(ArrowDir.up, -122f, -203f, "Let's check out the options on the base properties tab.", "Click\nHere", 0);
            break;

            
         case 531:
            GM.GenHintBox(ArrowDir.right, 48f, -327f, "This is for talent points.  Upgrades here will increase how many a hero has right from the start.", "Look\nHere", 533);
            break;
         case 533:
            GM.GenHintBox(ArrowDir.up, 198f, -203f, "Let's check out the options on the elemental affinity tab.", "Click\nHere", 0);
            break;

            case 540:
            GM.GenHintBox(ArrowDir.up, 562f, -203f, "Finally, let's check out the options on the misc other tab.", "Click\nHere", 0);
            break;

         case 550:
            // Chain 550→551→0. Neither step shows an arrow, so both boxes appear at 0,0.
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "More upgrades will appear on the various tabs as you upgrade the Sanctum building, including the ability to increase a hero's rarity!", "Look\nHere", 551);
            break;
         case 551:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "That's it!  Check out the derp page if you still have questions.  Good luck!", "Look\nHere", 0);
            break;
         case 702:
            // Chain 702→703→704→705→0. A separate chain 710→711→712→0 follows.
            GM.GenHintBox(ArrowDir.left, -328f, -160f, "When a hero's activity is changed to dungeon diving, they automatically start diving into the first dungeon.  You can see the name here, and duration below", "Look\nHere", 703);
            break;
         case 703:
            GM.GenHintBox(ArrowDir.left, -352f, 83f, "This icon means the hero will repeat the current dungeon.  Click it to make the hero cycle through all available dungeons instead if you wish.", "Look\nHere", 704);
            break;
         case 704:
            GM.GenHintBox(ArrowDir.left, -340f, 152f, "Click the hero image (or dungeon) to change which dungeon that hero is diving into.", "Look\nHere", 705);
            break;
         case 705:
            GM.GenHintBox(ArrowDir.up, 30f, 13f, "Each time you complete a dive you'll gain points you can spend on upgrades here", "Look\nHere", 0);
            break;
         case 710:
            GM.GenHintBox(ArrowDir.left, 319f, -86f, "This is an upgrade node.  The bottom shows the current and max level, and the top number is the point cost for the next level.  Hover for more details.", "Look\nHere", 711);
            break;
         case 711:
            // Step 711 uses the same coordinates and arrow as 710. The box stays still while only
            // the text moves on.
            GM.GenHintBox(ArrowDir.left, 319f, -86f, "Nodes require some/all levels in a previous node to unlock.  Leveling this node up just once will unlock the 4 around it.", "Look\nHere", 712);
            break;
         case 712:
            GM.GenHintBox(ArrowDir.downRight, 530f, -279f, "Hover over this icon to see the breakdown of where your upgrade points are coming from", "Hover\nHere", 0);
            break;
         case 740:
            // Chain 740→741→742→743→0.
            GM.GenHintBox(ArrowDir.up, -212f, 136f, "This is your DoughJough level - earn XP by training heroes and levels will increase training and repair speed", "Look\nHere", 741);
            break;
         case 741:
            GM.GenHintBox(ArrowDir.upRight, 310f, 163f, "Workers emplyed here will slightly increase both training and repair speed of all tasks", "Look\nHere", 742);
            break;
         case 742:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "The Doughjough starts with only a few tasks available, but eventually you will unlock dozens of silly ways to pump up your heroes", "Look\nHere", 743);
            break;
         case 743:
            GM.GenHintBox(ArrowDir.left, -240f, 45f, "Let's start by assigning a hero to 'Haul Heavy Flour Bags'", "Click\nHere", 0);
            break;
         case 744:
            // Chain 744→745→746→0.
            GM.GenHintBox(ArrowDir.upLeft, -59f, -114f, "This number shows how fast a hero will train and is based on their current activity", "Look\nHere", 745);
            break;
         case 745:
            GM.GenHintBox(ArrowDir.downLeft, -199f, -276f, "This toggle allows you to show/hide heroes who are already assigned to a training task", "Look\nHere", 746);
            break;
         case 746:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "Now choose one of your heroes to assign to this task and assign them by clicking the 'assign hero' button", "", 0);
            break;
         case 747:
            // Chain 747→748→749→750→751→0. Steps 748 to 750 share one position and arrow, so three
            // texts appear in turn at the same spot.
            GM.GenHintBox(ArrowDir.left, -135f, 67f, "This bonus is multiplied by the hero's hero level and then added to their base stats, so a value of .5 at level 20 give +10 to that stat", "Look\nHere", 748);
            break;
         case 748:
            GM.GenHintBox(ArrowDir.left, -334f, 22f, "This is the training item breakdown timer.  When it reaches zero, the item will break and have to be repaired, which will take a while.", "Look\nHere", 749);
            break;
         case 749:
            GM.GenHintBox(ArrowDir.left, -334f, 22f, "After repairs are finished, it will level up and provide 10% more training progress to the assigned hero", "Look\nHere", 750);
            break;
         case 750:
            GM.GenHintBox(ArrowDir.left, -334f, 22f, "A hero can remain assigned to the task while it is being repaired, but they will make no progress again until repairs are finished", "Look\nHere", 751);
            break;
         case 751:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "That's it!  Easy!  For more detailed explanations, visit the derp page by clicking the upper right button.", "", 0);
            break;
         
         case 770:
            // Chain 770→771→772→773→774→0.
            GM.GenHintBox(ArrowDir.up, -212f, 136f, "This is your Reliquary level - you earn XP whenever an activated relic triggers and levels will get you upgrade points", "Look\nHere", 771);
            break;
         case 771:
            GM.GenHintBox(ArrowDir.upRight, 310f, 163f, "Workers emplyed here will slightly decrease the time needed for relics to trigger and will shorten cooldowns", "Look\nHere", 772);
            break;
         case 772:
            GM.GenHintBox(ArrowDir.upLeft, -424f, 161f, "As always, you can click the feature icon to see more about the feature or spend feature upgrade points", "Look\nHere", 773);
            break;
         case 773:
            GM.GenHintBox(ArrowDir.right, -307f, 0f, "This is a pedestal and it can hold an activated relic.  Activated relics give their bonuses and will trigger when their timer is up.", "Look\nHere", 774);
            break;
         case 774:
            GM.GenHintBox(ArrowDir.down, 43f, -65f, "Your inactive relics are shown here.  Click one to see some details about it.", "Look\nHere", 0);
            break;
         case 775:
            // Chain 775→776→…→782→790→0. Step 782 hands on 790, and case 790 is placed in the
            // source ahead of 783.
            GM.GenHintBox(ArrowDir.right, 333f, 108f, "When you unequip a relic, it goes on cooldown and the equip cooldown must reach zero before you can equip it again", "Look\nHere", 776);
            break;
         case 776:
            GM.GenHintBox(ArrowDir.right, 0f, 66f, "This line tells you how the relic can be charged.  It can only be charged when it is equipped to a hero.", "Look\nHere", 777);
            break;
         case 777:
            GM.GenHintBox(ArrowDir.right, -40f, 42f, "This is the level and charge bar.  When a relic has enough charge, it will level up automatically - no costs involved!", "Look\nHere", 778);
            break;
         case 778:
            GM.GenHintBox(ArrowDir.right, -23f, -15f, "When a relic is activated, the trigger time will count down, and when a relic triggers you will gain reliquary XP and whatever resources (if any) the relic produces", "Look\nHere", 779);
            break;
         case 779:
            GM.GenHintBox(ArrowDir.right, -53f, -130f, "The bonuses shown here only apply when the relic is activated.  They will increase with each level the relic gains.", "Look\nHere", 780);
            break;
         case 780:
            GM.GenHintBox(ArrowDir.right, 240f, -130f, "These resources / items are gained each time the relic triggers, which only happens when activated.  They will increase with each relic level.", "Look\nHere", 781);
            break;
         case 781:
            GM.GenHintBox(ArrowDir.down, 509f, 0f, "These drawbacks are applied to the hero that has the relic equipped.  A relic must be equipped to charge.  These do not change with relic level.", "Look\nHere", 782);
            break;
         case 782:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "Note that you can right click on relics to quickly activate or deactivate them", "Look\nHere", 790);
            break;
         case 790:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "You can activate that relic if you wish, but first maybe you should go to the equipment screen to see about equipping relics.", "Look\nHere", 0);
            break;
         case 783:
            // Chain 783→784→785→786→0. Steps 783 to 785 share one position, and 786 keeps it
            // without an arrow.
            GM.GenHintBox(ArrowDir.right, -70f, -80f, "A fist icon in the bottom right means the relic is already equipped to some other hero and while you can see what it would do to your hero, you cannot equip it", "Look\nHere", 784);
            break;
         case 784:
            GM.GenHintBox(ArrowDir.right, -70f, -80f, "A blue bolt icon in the bottom right means the relic is activated and while you can see what it would do to your hero, you cannot equip it", "Look\nHere", 785);
            break;
         case 785:
            GM.GenHintBox(ArrowDir.right, -70f, -80f, "You can right click a relic to skip the stat comparison and just equip it straightaway", "Look\nHere", 786);
            break;
         case 786:
            GM.GenHintBox(ArrowDir.none, -70f, -80f, "Be careful with equipping relics - when unequipped they go on cooldown and that timer must expire before they can be equipped again!", "Look\nHere", 0);
            break;

         case 800:
            // Chain 800→801→802→803→804→805→0.
            GM.GenHintBox(ArrowDir.up, -212f, 136f, "This is your Computing level - you earn XP by printing chips and levels unlock all sorts of stuff", "Look\nHere", 801);
            break;
         case 801:
            GM.GenHintBox(ArrowDir.upRight, 310f, 163f, "Workers emplyed here will slightly increase foundry speed and compute output - very good things!", "Look\nHere", 802);
            break;
         case 802:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "This first screen is the Foundry.  This is where you print chips.  This earns XP and chips are used to make components in the fabricator.", "", 803);
            break;
         case 803:
            GM.GenHintBox(ArrowDir.upLeft, -329f, -129f, "Your only foundry is printing this chip currently, which is all you can do.  Chips will be unlocked at higher levels as you can see at the top of the screen.", "Look\nHere", 804);
            break;
         case 804:
            GM.GenHintBox(ArrowDir.upLeft, -329f, -129f, "Once unlocked, you can change chips via arrows on either side of the chip.  You can also click the chip for more details.", "Look\nHere", 805);
            break;
         case 805:
            GM.GenHintBox(ArrowDir.up, 98f, -13f, "You have been given 20 starter chips, so let's go to the fabricator and make some components!", "Click\nHere", 0);
            break;
         case 810:
            // Chain 810→811→…→816→818→819→820→0. Step 816 hands on 818, and no case 817 exists.
            GM.GenHintBox(ArrowDir.upLeft, -323f, -79f, "Power sources generate power.  All other components need power to work.  If your mainframe lacks power, production will be limited.", "Look\nHere", 811);
            break;
         case 811:
            GM.GenHintBox(ArrowDir.up, -356f, -102f, "Coolers reduce heat.  All other components generate heat.  If your mainframe gets too hot, production will be limited.", "Look\nHere", 812);
            break;
         case 812:
            GM.GenHintBox(ArrowDir.up, -105f, -102f, "CPUs produce a new resource called compute.  Generating compute is the point of the mainframe.  Compute is needed for most computing upgrades.", "Look\nHere", 813);
            break;
         case 813:
            GM.GenHintBox(ArrowDir.up, 148f, -102f, "How much compute you can gain per second is determined by your RAM.  If you gain more compute per second than you have RAM, that excess compute will be discarded.", "Look\nHere", 814);
            break;
         case 814:
            GM.GenHintBox(ArrowDir.up, 400f, -102f, "Storage determines how much compute you can hold at a time.  If storage is full, any gained compute will be discarded.", "Look\nHere", 815);
            break;
         case 815:
            GM.GenHintBox(ArrowDir.none, 400f, -102f, "Also note that if you remove storage so that compute exceeds storage, compute will decay by 1% per minute until it fits in storage again", "", 816);
            // Step 815 keeps 814's coordinates without an arrow.
            break;
         case 816:
            GM.GenHintBox(ArrowDir.upRight, 419f, -79f, "Utility components either do some combination of the previous or boost existing components", "", 818);
            break;
         case 818:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "You need at least 1 of each of the first 5 componenets on the board to start generating compute, so let's buy 1 of each", "", 819);
            break;
         case 819:
            GM.GenHintBox(ArrowDir.upLeft, -415f, -152f, "Left click the potato to bring up a details screen or right click to quick buy it.  Be careful to only click once, you can't afford extra purchases right now.", "Click\nHere", 820);
            break;
         case 820:
            GM.GenHintBox(ArrowDir.none, -415f, -152f, "Repeat for each of the 5 available components and then click the mainframe button", "", 0);
            break;

         case 825:
            // Chain 825→826→0. Chain 830→831→832→0 follows.
            GM.GenHintBox(ArrowDir.downLeft, 161f, 109f, "If the component affects other cells, that effect will be shown here.  Mostly, only coolers and utility componenets affect other cells.", "Look\nHere", 826);
            break;
         case 826:
            GM.GenHintBox(ArrowDir.downLeft, 323f, 66f, "If the component affects other cells, What cells it affects will be shown in a graphic here.  If there is no effect, this area will be empty.", "Look\nHere", 0);
            break;
         case 830:
            GM.GenHintBox(ArrowDir.left, -154f, -162f, "These bars show the status of your heat, power, RAM, and storage at a glance.  Hover over the ? at the bottom for more details.", "Look\nHere", 831);
            break;
         case 831:
            GM.GenHintBox(ArrowDir.right, 254f, 24f, "Here you can see your compute amount, gain rate, and how long until your storage will be full", "Look\nHere", 832);
            break;
         case 832:
            GM.GenHintBox(ArrowDir.left, 240f, -167f, "Now click here to install a component.  Note the optimal arrangement is plant frond center, sextant/potato left & right, sheep/bucket top & bottom.  But you do you, chief. ", "Click\nHere", 0);
            break;

         case 1900:
            // The steps in the 1900s and 2000s are mostly short. 1900→1901, 2100→2101 and
            // 2200→2201 each end in 0, while 2000 and 2300 are single steps.
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "You can earn points in 6 different ways and you spend them in the grid below.  You have 1 point to spend right now if you wish.", "", 1901);
            break;
         case 1901:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "Pick whichever one sounds most interesting.  Don't worry, you can reset this grid once per day if you change your mind later.", "", 0);
            break;
         case 2000:
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "Fleeing a map is instantaneous, but fleeing combat takes time, might fail, and you'll get attacked while making the attempt", "", 0);
            break;
         case 2100:
            GM.GenHintBox(ArrowDir.none, -175f, 38f, "Up to 4 properties is possible, but lower level equipment is usually limited to 1 or 2.  Higher rarities have a higher chance for more properties.", "", 2101);
            break;
         case 2101:
            GM.GenHintBox(ArrowDir.none, -175f, 38f, "Most equipment have native properties that regularly show up, but it is also possible for random properties to appear either in addition to or instead of native ones", "", 0);
            break;
         case 2200:
            GM.GenHintBox(ArrowDir.right, 35f, -331f, "The first completion will usually unlock stuff, but unlike other maps subsequent completion rewards will increase after each completion", "Look\nHere", 2201);
            break;
         case 2201:
            GM.GenHintBox(ArrowDir.none, 35f, -331f, "If you find yourself a little short of platinum or dragon mullets, secret area completions are a great way to make what you need", "", 0);
            break;
         case 2300:
            GM.GenHintBox(ArrowDir.left, 71f, -201f, "You can right click this box to lock this piece of equipment and force the quest to look for a different piece that matches the requirement", "Look\nHere", 0);
            break;

         case 2400:
            // Chain 2400→2401→2402→2403→0.
            GM.GenHintBox(ArrowDir.left, -208f, 46f, "Click anywhere in this bar to adjust this setting - notice how the left and right values change when you do", "Click\nHere", 2401);
            break;
         case 2401:
            GM.GenHintBox(ArrowDir.left, -148f, 92f, "Use the reset button to change the values back to 1x - you can change values anytime", "Click\nHere", 2402);
            break;
         case 2402:
            GM.GenHintBox(ArrowDir.upLeft, 161f, 39f, "When more than 1 adjustment affects the same thing you'll see an aggregate value up here", "Look\nHere", 2403);
            break;
         case 2403:
            GM.GenHintBox(ArrowDir.upRight, 383f, 168f, "For more details including how these adjustments affect offline gains, click the Derp? button.  Enjoy the Mystic Tower!", "Look\nHere", 0);
            break;
         // Reached for 0, which no case lists, and for any other unlisted ID. It is the only
         // branch in this switch that does not create a new box, so it is where every chain ends.
         default:
            // Only the default branch touches GM.hintBoxActive here. The flag is cleared when a
            // chain ends, not on each step.
            GM.hintBoxActive = false;
            break;
      }
      // Runs after every branch, so the current box is removed whether a follow-up was spawned or
      // the chain ended. Unity's Destroy takes effect at the end of the frame, so this object
      // still exists while the rest of the frame runs.
      Destroy(this.gameObject);
   }

   /// <summary>
   /// Moves the box to the given local x and y. For example, PositionBox(513f, -6f) gives x 513 and
   /// y -6, while z stays as it was. No range check is made, so values outside the parent's visible
   /// area are applied as given.
   /// </summary>
   public void PositionBox(float x_coord, float y_coord)
   {
      // localPosition returns a Vector3, which is a struct, so loc is a copy. Editing loc alone
      // would not move anything.
      var loc = hintBox.transform.localPosition;
      loc.x = x_coord;
      loc.y = y_coord;
      // Writes the edited copy back. Without this, the two lines above would have no effect.
      hintBox.transform.localPosition = loc;
   }

   /// <summary>
   /// Shows one arrow and sets its label. The ArrowDir value is cast to int and used as an index
   /// into both arrows and arrowLabels. Other arrows are never hidden here, so a second call with a
   /// different direction leaves two visible. The default label is two lines because of the \n.
   /// </summary>
   public void SetArrows(ArrowDir arrowToSet, string arrowMessage = "Click\nHere")
   {
      // With none there is nothing to show, and the label is dropped. Returning before the cast
      // also means none is never used as an array index.
      if(arrowToSet == ArrowDir.none)
         return;

      // If the enum value is not below the length of either array, the next lines throw
      // IndexOutOfRangeException.
      int arrow = (int)arrowToSet;
      
      // Activates the arrow's GameObject. The arrow stays active until the whole box is destroyed.
      arrows[arrow].gameObject.SetActive(true);
      arrowLabels[arrow].text = arrowMessage;
   }

   /// <summary>
   /// Replaces the body text of the hint. TextMeshPro handles any rich-text tags in the string as
   /// formatting when rich text is enabled on hintText.
   /// </summary>
   public void SetText(string textToSet)
   {
      hintText.text = textToSet;
   }

   /// <summary>
   /// Stores the ID that ClickOK will look up when this box is dismissed. Passing 0 or any unlisted
   /// ID makes this box the last one in its chain.
   /// </summary>
   public void SetupNextHint(int id)
   {
      nextHintID = id;
   }
}
