/*
 * Drives a Windows Phone contacts page with a search pivot and a favourites pivot. Search text is
 * filtered in search_TextChanged, either as keypad digits (expanded by getCombinations and pruned
 * by matchedCombinations) or as plain text. Selecting a contact builds a call/SMS/email overlay in
 * dialPad, which either starts a phone task through dial or stores a new favourite through
 * setFavorite, while tapping a favourite runs its stored action. Shared flags (changed, keepfocus,
 * favsMode, sortMode) and the visibility of btnok, srchClose and bglock tie the focus, layout and
 * editing handlers together. The keyboard mode and pivot are saved on leaving and restored in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace smartdialer
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Key-to-character groups for digit search: each digit maps to its letters plus the digit
        /// itself, so "2" expands to a, b, c and 2; 0 maps to "0" and a space, and 1 maps only to
        /// itself.
        /// </summary>
        private string[] d1 = { "1" };
        private string[] d2 = { "a", "b", "c", "2" };
        private string[] d3 = { "d", "e", "f", "3" };
        private string[] d4 = { "g", "h", "i", "4" };
        private string[] d5 = { "j", "k", "l", "5" };
        private string[] d6 = { "m", "n", "o", "6" };
        private string[] d7 = { "p", "q", "r", "s", "7" };
        private string[] d8 = { "t", "u", "v", "8" };
        private string[] d9 = { "w", "x", "y", "z", "9" };
        private string[] d0 = { "0", " " };
        /// <summary>
        /// Combinations that have matched at least one contact during this page's life;
        /// getCombinations only extends prefixes found here, and the shown code only ever adds to
        /// it.
        /// </summary>
        private Dictionary<string, bool> matchedCombinations = new Dictionary<string, bool>();
        /// <summary>
        /// Set by key presses, mode switches and smart bar taps; search_TextChanged refilters only
        /// while it is true or the text has shrunk, then clears it.
        /// </summary>
        private bool changed = true;
        /// <summary>
        /// True for digit (keypad) search, false for plain text search; persisted as "defKb" in
        /// OnNavigatedFrom and read back in the constructor.
        /// </summary>
        private bool searchNumbers = false;
        /// <summary>
        /// Length of the term at the last filter run, so deleting characters refilters even when
        /// changed is false.
        /// </summary>
        private int lastLenght = 0;
        /// <summary>
        /// Set by btnSort_Click; makes a tap on a favourite move it up instead of running its
        /// action, and makes btnok_Click save the new order.
        /// </summary>
        private bool sortMode = false;
        /// <summary>
        /// True while favourites are being edited with stars shown; list_SelectionChanged ignores
        /// taps then, and btnok_Click clears it only after a half-second delay.
        /// </summary>
        private bool favsMode = false;
        /// <summary>
        /// Read by the delayed handler in search_LostFocus: true puts focus back into the search
        /// box, false restores the full-height layout; it is reset after each use.
        /// </summary>
        private bool keepfocus = false;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);

            // set default search keyboard
            this.searchNumbers = App.settings.getSetting("defKb","1")=="1";

            // Text mode: flip the toggle and use the default keyboard instead of the phone-number
            // one.
            if (!searchNumbers) {
                this.srchNum.selected = false;
                this.srchChar.selected = true;

                InputScope sc = new InputScope();
                sc.Names.Add(new InputScopeName() { NameValue = InputScopeNameValue.Default });
                this.search.InputScope = sc;
            }

            // set default page
            if (App.settings.getSetting("defPage","") == "1") {
                this.pivot.SelectedIndex = 1;
            }

        }

        /// <summary>
        /// Order matters: an empty contact store before the start page was shown sends the user to
        /// login; otherwise an unlicensed first load shows an ad page, and setting StartPageShown
        /// first keeps later loads from showing it again; only then is the page set up.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.CONTACTS.Count == 0 && !App.StartPageShown)
            {
                this.NavigationService.Navigate(new Uri("/login.xaml", UriKind.Relative));
                return;
            }
            if (!App.StartPageShown && !LicenseCheck.hasLicense())
            {
                App.StartPageShown = true;
                // App.adUri picks between the two ad pages.
                this.NavigationService.Navigate(new Uri(App.adUri != null ? "/Ad.xaml" : "/callAds.xaml", UriKind.Relative));
                return;
            }
            if (this.pivot.SelectedIndex == 0)
            {
                this.search.Focus();
            }

            // load favorites
            this.loadFavorites();
        }

        /// <summary>
        /// Expands a digit string into the keypad strings worth searching, pruned by
        /// matchedCombinations. Example: "23" starts from {a,b,c,2}; if only "a" and "2" matched
        /// before, the result is ad, ae, af, a3, 2d, 2e, 2f, 23, and b and c are dropped. text[0]
        /// is read, so the string must not be empty; a non-digit character maps to an empty group,
        /// which empties the result from that point on.
        /// </summary>
        private List<string> getCombinations(string text)
        {
            List<string> Result = new List<string>();
            string[] currArr = null;
            switch (text[0])
            {
                case '0': currArr = this.d0; break;
                case '1': currArr = this.d1; break;
                case '2': currArr = this.d2; break;
                case '3': currArr = this.d3; break;
                case '4': currArr = this.d4; break;
                case '5': currArr = this.d5; break;
                case '6': currArr = this.d6; break;
                case '7': currArr = this.d7; break;
                case '8': currArr = this.d8; break;
                case '9': currArr = this.d9; break;
                default: currArr = new string[0]; break;
            }

            int len = text.Length;
            // A single digit is returned unpruned, which seeds matchedCombinations for the next
            // keystroke.
            if (len > 1)
            {
                for (int x = 1; x < len; x++)
                {
                    string[] iarr = null;
                    switch (text[x])
                    {
                        case '0': iarr = this.d0; break;
                        case '1': iarr = this.d1; break;
                        case '2': iarr = this.d2; break;
                        case '3': iarr = this.d3; break;
                        case '4': iarr = this.d4; break;
                        case '5': iarr = this.d5; break;
                        case '6': iarr = this.d6; break;
                        case '7': iarr = this.d7; break;
                        case '8': iarr = this.d8; break;
                        case '9': iarr = this.d9; break;
                        default: iarr = new string[0]; break;
                    }

                    // Only prefixes that matched something on the previous, shorter term are
                    // extended, which keeps the list from growing up to five times per digit.
                    foreach (string p in currArr)
                    {
                        if (matchedCombinations.ContainsKey(p))
                        {
                            foreach (string w in iarr)
                            {
                                Result.Add(p + w);
                            }
                        }
                    }
                    currArr = Result.ToArray();
                    // Result is cleared after every step except the last, so after the loop it
                    // holds only the full-length strings.
                    if (x < len - 1)
                    {
                        Result.Clear();
                    }
                }
            }
            else
            {
                foreach (string c in currArr)
                {
                    Result.Add(c);
                }
            }
            return Result;


        }

        /// <summary>
        /// Filters the contact list and mirrors the text into lbsearch. In digit mode each
        /// combination is tried: an all-digit one such as "23" matches phone numbers with brackets,
        /// dashes and plus signs removed, while anything else, such as "ad", matches the start of
        /// the first or last name. Matching combinations are recorded for pruning and shown
        /// space-separated in smartsrch.
        /// </summary>
        private void search_TextChanged(object sender, TextChangedEventArgs e)
        {
            string smar = "";
            // Skipped unless a key press or mode change flagged a change or characters were
            // deleted; the label below still updates.
            if (changed || this.lastLenght > this.search.Text.Length)
            {
                string term = this.search.Text.ToLower();
                if (term == "")
                {
                    this.list.ItemsSource = null;
                }
                else
                {
                #region toBuild
                    if (this.searchNumbers)
                    {
                    #region bydigit
                            List<string> combinations = getCombinations(term);

                            var filtered = new System.Collections.ObjectModel.ObservableCollection<_contact>();
                            List<_contact> L = new List<_contact>();
                            long res = -1;
                            
                            foreach (string comb in combinations)
                            {
                                // TryParse leaves 0 on failure, so combinations with letters or a
                                // space, and all-zero ones like "0", fall into the name branch.
                                long.TryParse(comb, out res);
                                if (res > 0)
                                {
                                    L = (from x in App.CONTACTS where x.num.Replace("(","").Replace(")","").Replace("-","").Replace("+","").StartsWith(comb) select x).ToList();
                                }
                                else
                                {
                                    L = (from x in App.CONTACTS where x.last.ToLower().StartsWith(comb) || x.name.ToLower().StartsWith(comb) select x).ToList();
                                }
                                if (L.Count > 0)
                                {
                                    // Each contact is added once even if several combinations
                                    // match it, in first-match order.
                                    L.Where(a => !filtered.Contains(a)).ToList().ForEach(a => filtered.Add(a));
                                    if (!this.matchedCombinations.ContainsKey(comb))
                                    {
                                        this.matchedCombinations.Add(comb, false);
                                    }
                                    smar = smar + comb + " ";
                                }
                            }
                            this.list.ItemsSource = filtered;

                    #endregion
                    }
                    else
                    {
                        // One character matches only name starts; longer terms match anywhere in
                        // the first or last name.
                        if (term.Length == 1)
                        {
                            this.list.ItemsSource = from x in App.CONTACTS where x.name.ToLower().StartsWith(term) || x.last.ToLower().StartsWith(term) select x;
                        }
                        else
                        {
                            this.list.ItemsSource = from x in App.CONTACTS where x.name.ToLower().Contains(term) || x.last.ToLower().Contains(term) select x;
                        }
                    }

                    // smar stays empty in text mode, so the bar is cleared.
                    this.smartsrch.Text = smar;
                #endregion
                }
                this.changed = false;

                this.lastLenght = term.Length;
            }
            // The placeholder string is also tested by restoreFullScr and search_KeyUp to tell
            // whether anything has been typed.
            if (this.search.Text == "")
            {
                this.lbsearch.Text = "输入搜索           ↓";
                this.smartsrch.Text = "";
            }
            else
            {
                this.lbsearch.Text = this.search.Text;
            }
        }

        /// <summary>
        /// Attached to every contact only while favourites are being edited. Starring a contact
        /// opens the action chooser, from which setFavorite saves it; unstarring deletes the
        /// favourite with the same last-name-plus-number key, saves and reloads.
        /// </summary>
        private void c_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "stared")
            {
                _contact c = sender as _contact;
                if (c.stared)
                {
                    this.dialPad(c,true);
                    return;
                }
                Favorite F = (from x in App.FAVS where x.ID==c.last + c.num select x).FirstOrDefault();
                if (F != null)
                {
                    App.FAVS.Remove(F);
                    App.FAVS.Save();
                    this.loadFavorites();
                }
            }
        }

        /// <summary>
        /// Shrinks the list to 226 so it and the smart bar stay above the on-screen keyboard;
        /// restoreFullScr undoes this.
        /// </summary>
        private void search_GotFocus(object sender, RoutedEventArgs e)
        {
            this.list.Height = 226;
            this.smartbar.Margin = new Thickness(-12, 226, 0, 0);
            this.srchClose.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// keepfocus makes the pending LostFocus handler refocus the box instead of collapsing the
        /// layout; clearing the text and setting changed forces a fresh search in the new mode.
        /// </summary>
        private void srchNum_Click(object sender, RoutedEventArgs e)
        {
            this.keepfocus = true;
            this.searchNumbers = true;
            this.search.Text = "";
            this.changed = true;
            InputScope sc = new InputScope();
            sc.Names.Add(new InputScopeName() { NameValue = InputScopeNameValue.TelephoneNumber });
            this.search.InputScope = sc;
            this.search.Focus();
            this.srchNum.selected = true;
            this.srchChar.selected = false;

        }

        /// <summary>
        /// Same as srchNum_Click, but for text search with the text keyboard.
        /// </summary>
        private void srchChar_Click(object sender, RoutedEventArgs e)
        {
            this.keepfocus = true;
            this.searchNumbers = false;
            this.search.Text = "";
            this.changed = true;
            InputScope sc = new InputScope();
            sc.Names.Add(new InputScopeName() { NameValue = InputScopeNameValue.Text });
            this.search.InputScope = sc;
            this.search.Focus();
            this.srchNum.selected = false;
            this.srchChar.selected = true;

         }

        /// <summary>
        /// Leaves search: the full contact list is assigned through the dispatcher from a separate
        /// thread, so it lands after this handler finishes; changed is cleared so the emptied text
        /// does not start a search.
        /// </summary>
        private void srchClose_Click(object sender, RoutedEventArgs e)
        {
            System.Threading.Thread t = new System.Threading.Thread(() =>
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    this.list.ItemsSource = App.CONTACTS;
                });
            });
            t.Start();
            this.srchClose.Visibility = System.Windows.Visibility.Collapsed;
            this.search.Text = "";
            this.lastLenght = 0;
            this.changed = false;
            this.keepfocus = false;
            base.Focus();
            this.restoreFullScr();
        }

        /// <summary>
        /// Full-height layout used when no keyboard is shown; the dial button stays visible only if
        /// a term is present.
        /// </summary>
        private void restoreFullScr() {
            this.list.Height = 634;
            this.smartbar.Margin = new Thickness(-12, 626, 0, 0);
            if (this.lbsearch.Text == "输入搜索           ↓" || this.lbsearch.Text.Length == 0)
            {
                this.btndial.Visibility = System.Windows.Visibility.Collapsed; 
            }

        }

        /// <summary>
        /// Shows the dial button once the mirrored label holds a real term rather than the
        /// placeholder.
        /// </summary>
        private void search_KeyUp(object sender, KeyEventArgs e)
        {
            this.changed = true;
            if (this.lbsearch.Text!="输入搜索           ↓" && this.lbsearch.Text.Length>0)
            {
                this.btndial.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                this.btndial.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Favourites are keyed by last name plus number and joined to the current contacts, so a
        /// favourite whose contact has changed or vanished is not listed; the second application
        /// bar button is enabled only when at least one favourite is listed.
        /// </summary>
        private void loadFavorites()
        {
            var fav = from f in App.FAVS
                      join c in App.CONTACTS on f.ID equals (c.last + c.num)
                      orderby f.order
                      select c;
            this.favorites.ItemsSource = fav;
            ((ApplicationBarIconButton)ApplicationBar.Buttons[1]).IsEnabled = this.favorites.Items.Count > 0;
        }

        /// <summary>
        /// Moves F to position pos and shifts those from pos up to its old position down by one.
        /// Example: with orders 0 to 3, F at 3 and pos 2, the entry at 2 becomes 3 and F becomes 2.
        /// The order is saved only by btnok_Click.
        /// </summary>
        private void sortFav(Favorite F, int pos) {
            // pos is the tapped index minus one, so tapping the top favourite gives -1 and does
            // nothing.
            if (pos > -1)
            {
                this.Focus();
                int curr = F.order;
                foreach (Favorite o in App.FAVS.Where(f => f.order >= pos && f.order < curr))
                {
                    o.order++;
                }
                F.order = pos;
                this.loadFavorites();
            }
        }

        /// <summary>
        /// In sort mode a tap moves the favourite up one place; otherwise it runs its saved action.
        /// </summary>
        private void favorites_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.keepfocus = false;
            if (this.favorites.SelectedIndex > -1)
            {
                _contact sel = this.favorites.SelectedItem as _contact;
                Favorite F = (from x in App.FAVS where x.ID == sel.last + sel.num select x).FirstOrDefault();
                if (this.sortMode)
                {
                    if (F != null)
                    {
                        this.sortFav(F,this.favorites.SelectedIndex - 1);
                    }
                }
                else
                {
                    this.dialFavorite(F);
                }
                // Resetting the selection raises this event again with index -1, which the guard
                // ignores, and lets the same item be tapped again.
                this.favorites.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Pivot 0 is search: focus the box unless an edit mode is active, and hide the app bar.
        /// Leaving it drops focus and clears an idle result list.
        /// </summary>
        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.pivot.SelectedIndex == 0)
            {
                if (this.btnok.Visibility == Visibility.Collapsed)
                {
                    this.search.Focus();
                }
                this.ApplicationBar.IsVisible = false;
            }
            else
            {
                this.keepfocus = false;
                base.Focus();
                if (this.srchClose.Visibility == Visibility.Collapsed)
                {
                    this.list.ItemsSource = null;
                }
                this.ApplicationBar.IsVisible = true;
            }
        }

        /// <summary>
        /// Only turns the mode on; btnok_Click ends it and saves.
        /// </summary>
        private void btnSort_Click(object sender, EventArgs e)
        {
            this.btnok.Visibility = Visibility.Visible;
            this.sortMode = true;
            MessageBox.Show("点击任何收藏的联系人以上移.                 ","排序联系人          ",MessageBoxButton.OK);
        }

        /// <summary>
        /// Enters star editing and switches to the search pivot, where the stars are shown.
        /// </summary>
        private void btnFavs_Click(object sender, EventArgs e)
        {
            this.btnRemove_Click(null, null);
            this.pivot.SelectedIndex = 0;
            MessageBox.Show("按下在每个联系人旁边的星形按钮可添加该联系人到收藏夹.当完成时按下检查标记按钮.                                                                 ");
        }

        /// <summary>
        /// Enters favourite editing. A visible btnok means an edit mode is already active, and
        /// returning then keeps the handler from being attached twice.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            this.favsMode = true;
            if (this.btnok.Visibility == Visibility.Visible)
            {
                return;
            }
            this.btnok.Visibility = Visibility.Visible;


            var cf = from f in App.FAVS
                     join c in App.CONTACTS on f.ID equals (c.last + c.num)
                     select c;
            // Existing favourites are starred before the handler is attached, so these changes do
            // not open the action chooser.
            foreach(_contact x in cf){
                x.stared = true;
            }

            foreach (_contact c in App.CONTACTS)
            {
                c.star = "Visible";
                c.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(c_PropertyChanged);
            }
            // Resets the search so the full list with stars is shown.
            this.srchClose_Click(null, null);
        }

        /// <summary>
        /// A tap on the smart bar reopens search; setting changed makes the next text change
        /// refilter.
        /// </summary>
        private void smartbar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.srchClose.Visibility == Visibility.Collapsed)
            {
                this.list.ItemsSource = null;
                this.changed = true;
            }
            this.keepfocus = true;
            this.search.Focus();
        }

        /// <summary>
        /// Ends both edit modes: hides the stars and detaches the handler; a new delegate with the
        /// same target and method removes the one added in btnRemove_Click.
        /// </summary>
        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            foreach (_contact c in App.CONTACTS)
            {
                c.star = "Collapsed";
                c.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(c_PropertyChanged);
            }

            this.btnok.Visibility = Visibility.Collapsed;
            this.pivot.SelectedIndex = 1;
            
            if (this.sortMode) {
                App.FAVS.Save();
                this.sortMode = false;
            }
            // favsMode is cleared half a second later on a pool thread, so list selections in that
            // time are still ignored.
            System.Threading.ThreadPool.QueueUserWorkItem((no) =>
            {
                System.Threading.Thread.Sleep(500);
                this.favsMode = false;
            });
        }

        private void mnuSync_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/login.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Decides half a second later, on the UI thread, whether to refocus the box or restore the
        /// layout, so a button tap that sets keepfocus in that time can keep the box focused.
        /// </summary>
        private void search_LostFocus(object sender, RoutedEventArgs e)
        {
            System.Threading.Thread t = new System.Threading.Thread(()=>{
                System.Threading.Thread.Sleep(500);
                this.Dispatcher.BeginInvoke(()=>{
                    if(this.keepfocus){
                        this.search.Focus();
                    }else{
                        this.restoreFullScr();
                    }
                    this.keepfocus = false;
                });
            });
            t.Start();
        }

        /// <summary>
        /// Runs the favourite's stored action on the contact found by its key: 0 calls, 1 texts,
        /// any other value emails. If the contact is gone or the needed field is empty, control
        /// falls through to the error message.
        /// </summary>
        private void dialFavorite(Favorite F) {
            _contact c = (from x in App.CONTACTS where (x.last + x.num)==F.ID select x).FirstOrDefault();
            if(c!=null){
                switch (F.favaction)
                {
                    case 0:
                        if (c.num.Length > 0)
                        {
                            PhoneCallTask task = new PhoneCallTask();
                            task.PhoneNumber = c.num;
                            task.DisplayName = c.fullname;
                            task.Show();
                            return;
                        }
                        break;
                    case 1:
                        if (c.num.Length > 0)
                        {
                            SmsComposeTask stask = new SmsComposeTask();
                            stask.To = c.num;
                            stask.Show();
                            return;
                        }
                        break;
                    default:
                        if (c.email.Length > 0)
                        {
                            EmailComposeTask etask = new EmailComposeTask();
                            etask.To = c.email;
                            etask.Show();
                            return;
                        }
                        break;
                }

            }
            MessageBox.Show("该操作无法完成, 可能是因为这个联系人已更改或该联系人已不存在. 你可以尝试删除这个联系人并重新添加到你的收藏夹列表.                                                                                                                       ");
        }

        /// <summary>
        /// Same action codes as dialFavorite, for a contact picked from the list; the overlay is
        /// closed first.
        /// </summary>
        private void dial(_contact C, int opt)
        {
            this.bglock.Visibility = System.Windows.Visibility.Collapsed;
            switch (opt)
            {
                case 0:
                    if (C.num.Length > 0)
                    {
                        PhoneCallTask task = new PhoneCallTask();
                        task.PhoneNumber = C.num;
                        task.DisplayName = C.fullname;
                        task.Show();
                        return;
                    }
                    break;
                case 1:
                    if (C.num.Length > 0)
                    {
                        SmsComposeTask task = new SmsComposeTask();
                        task.To = C.num;
                        task.Show();
                        return;
                    }
                    break;
                default:
                    if (C.email.Length > 0)
                    {
                        EmailComposeTask task = new EmailComposeTask();
                        task.To = C.email;
                        task.Show();
                        return;
                    }
                    break;
            }
            MessageBox.Show("该操作无法完成.                     ");
        }

        /// <summary>
        /// Ignored while editing favourites; clearing the selection raises the event again with
        /// null, which the check skips.
        /// </summary>
        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.favsMode)
            {
                if (this.list.SelectedItem != null)
                {
                    this.keepfocus = false;
                    _contact selected = this.list.SelectedItem as _contact;
                    this.dialPad(selected, false);
                    this.list.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Fills the container with the contact's picture, name and tappable rows for call, SMS
        /// and, if there is an email, mail, then shows the bglock overlay. Each row passes action
        /// 0, 1 or 2 either to setFavorite when choosing a favourite's default action or to dial.
        /// Users with neither a licence nor a trial go to the trial page instead.
        /// </summary>
        private void dialPad(_contact c, bool settingFavorite)
        {
            if (!LicenseCheck.hasLicense() && !LicenseCheck.isTrial())
            {
                this.NavigationService.Navigate(new Uri("/trial.xaml", UriKind.Relative));
                return;
            }

            var primaryColor = (Color)Application.Current.Resources["PhoneAccentColor"];

            this.container.Children.Clear();
            this.container.Children.Add(new Image() { Source = c.picurl, Margin = new Thickness(0, -128, 0, 0), Stretch = System.Windows.Media.Stretch.None, HorizontalAlignment = System.Windows.HorizontalAlignment.Left });
            this.container.Children.Add(new TextBlock() { Text = c.fullname, FontSize = 46, Margin = new Thickness(70, -100, 0, 0), HorizontalAlignment = System.Windows.HorizontalAlignment.Left, Foreground = new SolidColorBrush(Colors.White) });
            if (settingFavorite)
            {
                this.container.Children.Add(new TextBlock() { Text = "★ 选择这个收藏的默认动作:                                ", FontSize = 48, Margin = new Thickness(0, 0, 0, 0), HorizontalAlignment = System.Windows.HorizontalAlignment.Left, TextWrapping=TextWrapping.Wrap, Foreground = new SolidColorBrush(Colors.White) });
            }
            {
                StackPanel items = new StackPanel();
                items.Orientation = System.Windows.Controls.Orientation.Horizontal;
                items.Background = new SolidColorBrush(primaryColor);
                items.Margin = new Thickness(20);
                items.Children.Add(new Image() { Source = new BitmapImage(new Uri("/ic/call.png", UriKind.Relative)) });
                items.Children.Add(new TextBlock() { Text = c.num, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(12) });
                items.MouseLeftButtonDown += (no, ne) =>
                {
                    if (settingFavorite)
                    {
                        this.setFavorite(c, 0);
                    }
                    else
                    {
                        this.dial(c, 0);
                    }
                };
                this.container.Children.Add(items);
                {
                    items = new StackPanel();
                    items.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    items.Background = new SolidColorBrush(primaryColor);
                    items.Margin = new Thickness(20);
                    items.Children.Add(new Image() { Source = new BitmapImage(new Uri("/ic/sms.png", UriKind.Relative)) });
                    items.Children.Add(new TextBlock() { Text = c.num, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(12) });
                    items.MouseLeftButtonDown += (no, ne) =>
                    {
                        if (settingFavorite)
                        {
                            this.setFavorite(c, 1);
                        }
                        else
                        {
                            this.dial(c, 1);
                        }
                    };
                    this.container.Children.Add(items);
                    // The mail row exists only for contacts with an email, so action 2 can be
                    // picked only then.
                    if (c.email.Length > 0)
                    {
                            items = new StackPanel();
                            items.Orientation = System.Windows.Controls.Orientation.Horizontal;
                            items.Background = new SolidColorBrush(primaryColor);
                            items.Margin = new Thickness(20);
                            items.Children.Add(new Image() { Source = new BitmapImage(new Uri("/ic/mail.png", UriKind.Relative)) });
                            items.Children.Add(new TextBlock() { Text = c.email, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(12) });
                            items.MouseLeftButtonDown += (no, ne) =>
                            {
                                if (settingFavorite)
                                {
                                    this.setFavorite(c, 2);
                                }
                                else
                                {
                                    this.dial(c, 2);
                                }
                            };
                            this.container.Children.Add(items);
                    }
                    this.bglock.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// New favourites go to the end: order is the current count, e.g. 3 when three favourites
        /// are already stored.
        /// </summary>
        private void setFavorite(_contact c,int action) {
            App.FAVS.AddAndSave(new Favorite(c.last + c.num,action,App.FAVS.Count));
            this.bglock.Visibility = System.Windows.Visibility.Collapsed;
            this.loadFavorites();
        }

        /// <summary>
        /// Back first closes the action overlay, then leaves an edit mode; each cancels the
        /// navigation so the page stays.
        /// </summary>
        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.bglock.Visibility == System.Windows.Visibility.Visible)
            {
                this.bglock.Visibility = System.Windows.Visibility.Collapsed;
                e.Cancel = true;
                return;
            }
            if (this.btnok.Visibility == System.Windows.Visibility.Visible)
            {
                this.btnok_Click(null, null);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Closes any active edit mode before starting star editing, since btnRemove_Click returns
        /// early while btnok is visible.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnok.Visibility == System.Windows.Visibility.Visible)
            {
                this.btnok_Click(null, null);
            }
            this.btnFavs_Click(null, null);
        }

        /// <summary>
        /// Saves keyboard mode and pivot index for the constructor to restore next time.
        /// </summary>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
                App.settings.setSetting("defKb", this.searchNumbers ? "1" : "0");
                App.settings.setSetting("defPage", this.pivot.SelectedIndex.ToString());
                base.OnNavigatedFrom(e);
        }

        private void mnuabout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/about.xaml", UriKind.Relative));
        }

        private void buy_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/trial.xaml", UriKind.Relative));
        }

        /// <summary>
        /// lbsearch mirrors the typed search text, so this dials whatever was typed.
        /// </summary>
        private void btndial_Click(object sender, RoutedEventArgs e)
        {
            PhoneCallTask task = new PhoneCallTask();
            task.PhoneNumber = this.lbsearch.Text;
            task.Show();
        }

        /// <summary>
        /// Tapping the list drops focus and returns to the full-height layout.
        /// </summary>
        private void list_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.keepfocus = false;
            base.Focus();
            this.restoreFullScr();
        }

    }
}
