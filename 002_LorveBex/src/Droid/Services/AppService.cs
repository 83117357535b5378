/*
 * A sticky foreground Android service keeps the local starter-kit tables in step with the server
 * through three endless loops, each started on its own task. SyncStaterKit runs a full paged
 * download when App flags ask for one or its timer reaches 1800 ticks; otherwise it drains
 * App.SYNC_ID_STATERKIT one id at a time. SyncStaterKitContinous compares server counts per status
 * against the cached table every 300 ticks and sets App.FORCE_SYNC_STATERKIT_NOW on a mismatch,
 * which the first loop then picks up. SyncUpdateVariableStaterKit reloads the App table caches
 * while App.CHECK_TOTAL_STATERKIT is set, and the database loops take turns through
 * DatabaseIsBusy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Android.Support.V4.App;
using LorveBex.Views;
using System.Threading.Tasks;
using Android.Text;
using Android.Graphics;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace LorveBex.Droid.Services {
	/// <summary>
	/// Exported = false keeps other apps from starting or binding this service, and the filter
	/// gives it an action name that intents can target.
	/// </summary>
	[Service(Exported = false)]
    [IntentFilter(new[] { "id.co.m3imobiss.pub.AppService" })]
    public class AppService : Service
    {
        // A new binder is created on every bind, and it wraps this same instance.
        IBinder binder;
        // Opened in OnStartCommand before any loop starts, then shared by SyncStaterKit and
        // SyncUpdateVariableStaterKit.
        Database connDB;
        public const string AppUpdatedAction = "Updated";
        // Failure alerts use this id, which differs from the foreground id 1001, so they appear
        // beside the status notification instead of replacing it.
        int NotificationID = 1002;
        // Built once in addNotification and rewritten in place by UpdateNotifikasi, which does
        // nothing while it is still null.
        Notification notification;
        PendingIntent pendingIntent;
        // Starts at the 1800 threshold, so the first pass of SyncStaterKit syncs at once; idle
        // ticks add one, and a sync or being offline resets it to 0.
        int TimerUpdateStaterkit = 1800;
        // Starts above the 300 threshold, so the first count check runs at once; a forced sync
        // resets it to 0, and the next check then waits another 300 ticks.
        int TimerUpdateStaterkitContinous = 1800;
        // Turn-taking flag between the loops: each one sleeps in 1 second steps until the flag is
        // false, then sets it while it uses connDB.
        private bool DatabaseIsBusy = false;
        // Static, so a repeated start command sees it set and skips starting a second set of
        // loops; this class never sets it back to false.
        protected static bool IsRunningService = false;
        // While one thread is updating the notification, a call from another thread returns at
        // once, so its message is dropped rather than queued.
        protected static bool InUpdateNotification = false;
        public override IBinder OnBind(Intent intent)
        {
            binder = new AppServiceBinder(this);
            return binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Android calls this on every start request, so the guard returns before any task is
            // created again.
            if (IsRunningService)
            {
                return StartCommandResult.Sticky;
            }
            IsRunningService = true;
            // The notification and connDB must exist before the loops start, because their first
            // passes update the notification and read the database.
            addNotification();
            connDB = new Database();
            // The async lambda becomes an async void action, so t1 finishes at its first await
            // while the loop goes on running; nothing waits on t1.
            var t1 = new System.Threading.Tasks.Task(async () =>
            {
                await SyncStaterKit();
            });
            t1.Start();
            // Master data (country, region, currency) is fetched once, and only then does the
            // count-check loop begin.
            var t2 = new System.Threading.Tasks.Task(async () =>
            {
                await App.GetDataMaster(); //Get Country, Region, Currency

                await SyncStaterKitContinous();
            });
            t2.Start();
            // This loop is synchronous, so it holds its thread-pool thread for as long as the
            // service lives.
            var t3 = new System.Threading.Tasks.Task(() =>
            {
                SyncUpdateVariableStaterKit();
            });
            t3.Start();
            // Sticky asks Android to recreate the service after it has been killed.
            return StartCommandResult.Sticky;
        }

        // When the device is offline, the fixed offline text is shown in place of Message.
        private void UpdateNotifikasi(string Message)
        {
            if (InUpdateNotification)
            {
                return;
            }
            InUpdateNotification = true;
            try
            {
                if (notification != null)
                {
                    var manager = (NotificationManager)GetSystemService(Context.NotificationService);
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        #pragma warning disable CS0618 // Type or member is obsolete
                        notification.SetLatestEventInfo(this, "3i-Wellario V. " + Home.VERSION, Message, pendingIntent);
                        #pragma warning restore CS0618 // Type or member is obsolete
                    }
                    else
                    {
                        #pragma warning disable CS0618 // Type or member is obsolete
                        notification.SetLatestEventInfo(this, "3i-Wellario V. " + Home.VERSION, "Tidak ada akses internet", pendingIntent);
                        #pragma warning restore CS0618 // Type or member is obsolete
                    }
                    // Using the foreground id 1001 updates the existing status notification in
                    // place instead of adding a new one.
                    manager.Notify(1001, notification);
                }
            }
            catch(Exception ex)
            {

            }
            // The flag is cleared after the catch, so a failed update does not block later ones.
            InUpdateNotification = false;
        }

        // Each iteration takes either the full-sync branch or the idle/queue branch and then
        // sleeps about 1 second. With idle ticks counting up, scheduled syncs therefore come
        // roughly 1800 ticks apart, about half an hour at 1 second per tick.
        public async Task SyncStaterKit()
        {
            while (true)
            {
                if (App.SYNC_STATERKIT_NOW || App.FORCE_SYNC_STATERKIT_NOW || TimerUpdateStaterkit >= 1800)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (App.CurrentUser != null)
                        {
                            while (DatabaseIsBusy)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            App.SERVICE_IS_RUNNING = true; //Already Running Background..
                            DatabaseIsBusy = true; //Already Running Background..
                            // The request flag and the timer are cleared before the work starts,
                            // so a request made during the sync stays set and causes another pass.
                            TimerUpdateStaterkit = 0;
                            App.SYNC_STATERKIT_NOW = false;
                            try
                            {
                                try
                                {
                                    System.Threading.Thread.Sleep(5000);
                                    int page = 1;
                                    UpdateNotifikasi("Sinkronisasi Data StaterKit");
                                    await App.GetAllTransaksi(connDB);

                                    var staterKitLocalData = connDB.Connection.Table<TableStaterKit>();
                                    int total = staterKitLocalData.Select(p => p).Count();
                                    App.TABLE_STATERKIT = connDB.Connection.Table<TableStaterKit>().Select(p => p).ToList();
                                    App.TABLE_TRANSAKSI_STATERKIT = connDB.Connection.Table<TableTransaksiStaterKit>().Select(p => p).ToList();
                                    System.Threading.Thread.Sleep(1000);
                                    // Pages are fetched while the local table is empty, the local
                                    // count differs from App.TOTAL_STATERKIT, or a sync is forced;
                                    // the loop ends with break once page reaches App.TOTAL_PAGE.
                                    while (total < 1 || total != App.TOTAL_STATERKIT || App.FORCE_SYNC_STATERKIT_NOW)
                                    {
                                        await App.GetAllStaterKit(page, connDB);
                                        // Decimal division keeps the fraction. For example, page 3
                                        // of 8 gives 37.5, and Convert.ToInt32 rounds that to the
                                        // even 38. A TOTAL_PAGE of 0 makes the division throw,
                                        // which ends the pass in the catch below.
                                        int percent = Convert.ToInt32((Convert.ToDecimal(page) / Convert.ToDecimal(App.TOTAL_PAGE)) * 100);
                                        UpdateNotifikasi("Sinkronisasi Data StaterKit : " + percent + "%");
                                        if (page != App.TOTAL_PAGE)
                                        {
                                            page = page + 1;
                                            System.Threading.Thread.Sleep(1000);
                                            continue;
                                        }else
                                        {
                                            UpdateNotifikasi("Sinkronisasi Data Sukses");
                                            break;
                                        }
                                    }
                                    // The cache is reloaded after the download so that it includes
                                    // the rows just stored.
                                    App.TABLE_STATERKIT = connDB.Connection.Table<TableStaterKit>().Select(p => p).ToList();
                                }
                                catch (Exception ex) { }
                            }
                            catch (Exception ex) { }
                            // After a forced sync, the count check is pushed back a full 300
                            // ticks, which gives the fresh data time to settle before the next
                            // comparison.
                            if (App.FORCE_SYNC_STATERKIT_NOW)
                            {
                                TimerUpdateStaterkitContinous = 0;
                            }
                            App.FORCE_SYNC_STATERKIT_NOW = false;
                            App.SERVICE_IS_RUNNING = false;
                            DatabaseIsBusy = false;
                        }else
                        {
                            // The timer is left untouched here, so this branch runs again on every
                            // tick until a user logs in.
                            UpdateNotifikasi("Belum Login");
                            App.SERVICE_IS_RUNNING = false;
                        }
                    }
                    else
                    {
                        // Being offline resets only the timer; the request flags stay set, so a
                        // pending request is retried on the next tick.
                        TimerUpdateStaterkit = 0;
                    }
                }
                else
                {
                    if (App.CurrentUser != null)
                    {
                        UpdateNotifikasi(App.CurrentUser.USERID + " - " + App.CurrentUser.NAMA_AGEN);
                    }
                    else
                    {
                        UpdateNotifikasi("Belum Login");
                    }
                    TimerUpdateStaterkit = TimerUpdateStaterkit + 1;
                    // Per-id refreshes are handled only between full syncs, and each one waits for
                    // the database first.
                    if (App.SYNC_ID_STATERKIT.Count > 0)
                    {
                        while (DatabaseIsBusy)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }

                        App.SERVICE_IS_RUNNING = true; //Already Running Background..
                        DatabaseIsBusy = true; //Already Running Background..
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // The snapshot means ids added while this loop runs stay in the queue
                            // for the next pass.
                            var ids_staterkit = App.SYNC_ID_STATERKIT.ToList();
                            foreach (var id_staterkit in ids_staterkit)
                            {
                                // Ids are skipped when no user is logged in, but they are still
                                // removed below.
                                if (App.CurrentUser != null)
                                {
                                    UpdateNotifikasi("Updating StaterKit " + id_staterkit);
                                    if (! (await App.RefreshStaterKitService(id_staterkit)))
                                    {
                                        // Every failure uses the same id 1002, so a later failure
                                        // replaces the alert for an earlier one. The failed id is
                                        // still removed from the queue below.
                                        PushNotification(NotificationID, "Gagal Update StaterKit : " + id_staterkit, "Gagal Update StaterKit : " + id_staterkit);
                                    }
                                }
                            }
                            // Processed ids leave the queue only when online. Offline, the ids stay queued
                            // for a later pass.
                            foreach (var id_staterkit in ids_staterkit)
                            {
                                App.SYNC_ID_STATERKIT.Remove(id_staterkit);
                            }
                            if (App.CurrentUser != null)
                            {
                                UpdateNotifikasi(App.CurrentUser.USERID + " - " + App.CurrentUser.NAMA_AGEN);
                            }
                        }
                        DatabaseIsBusy = false;
                        App.SERVICE_IS_RUNNING = false;
                        System.Threading.Thread.Sleep(5000);
                    }
                }

                System.Threading.Thread.Sleep(1000);
            }
        }

        // While App.FORCE_SYNC_STATERKIT_NOW is set, this branch is entered on every tick, so the
        // server totals are fetched again each second until SyncStaterKit clears the flag.
        public async Task SyncStaterKitContinous()
        {
            while (true)
            {
                if (TimerUpdateStaterkitContinous >= 300 || App.FORCE_SYNC_STATERKIT_NOW)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // When online with no user, the timer is not reset, so the check is
                        // retried on every tick until login.
                        if (App.CurrentUser != null)
                        {
                            TimerUpdateStaterkitContinous = 0;
                            try
                            {
                                try
                                {
                                    Console.WriteLine("### Get Total StaterKit : " + App.TOTAL_STATERKIT);
                                    // On success, App.TOTAL_STATERKIT_DETAIL is read as a map from
                                    // status to server count.
                                    if ((await App.GetTotalStaterKitService()))
                                    {
                                        if (App.TOTAL_STATERKIT_DETAIL.Count > 0)
                                        {
                                            foreach (var data in App.TOTAL_STATERKIT_DETAIL)
                                            {
                                                // The stored kits are the sync's "Semua" list: Stok (0),
                                                // Booking (1) and Transfer (6).
                                                if (data.Key != 0 && data.Key != 1 && data.Key != 6)
                                                    continue;
                                                // The local count comes from the cached
                                                // App.TABLE_STATERKIT, not from the database. For
                                                // example, a server count of 12 for status 1 against
                                                // 11 cached rows sets the force flag and stops the
                                                // comparison.
                                                int total_lokal = App.TABLE_STATERKIT.Count(p => p.STATUS == data.Key);
                                                int total_server = App.TOTAL_STATERKIT_DETAIL[data.Key];

                                                if (total_lokal != total_server)
                                                {
                                                    App.FORCE_SYNC_STATERKIT_NOW = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex) { Console.WriteLine("Error : " + ex.Message); }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error : " + ex.Message);
                            }
                        }
                    }else
                    {
                        // Being offline restarts the 300-tick wait.
                        TimerUpdateStaterkitContinous = 0;
                    }
                }
                else
                {
                    TimerUpdateStaterkitContinous = TimerUpdateStaterkitContinous + 1;
                }

                System.Threading.Thread.Sleep(1000);
            }
        }

        // Polls every 500 ms. This loop never clears App.CHECK_TOTAL_STATERKIT, so while the flag
        // stays set the caches are reloaded on each poll.
        public void SyncUpdateVariableStaterKit()
        {
            while (true)
            {
                if (App.CHECK_TOTAL_STATERKIT)
                {
                    while (DatabaseIsBusy)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }

                    DatabaseIsBusy = true;
                    if (App.CurrentUser != null)
                    {
                        try
                        {
                            try
                            {
                                //Master StaterKit Table
                                var staterKitLocalData = connDB.Connection.Table<TableStaterKit>();
                                int total = staterKitLocalData.Select(p => p).Count();
                                App.TABLE_STATERKIT = connDB.Connection.Table<TableStaterKit>().Select(p => p).ToList();
                                App.TABLE_TRANSAKSI_STATERKIT = connDB.Connection.Table<TableTransaksiStaterKit>().Select(p => p).ToList();
                            }
                            catch (Exception ex) { }
                        }
                        catch
                        {

                        }
                        finally { }
                    }
                    // The database is released whether or not a user was logged in.
                    DatabaseIsBusy = false;
                }

                System.Threading.Thread.Sleep(500);
            }
        }

        // Short is the collapsed text and Pesan the expanded big text. SetDefaults(-1) turns on
        // all default sound, vibration and light behaviour.
        private void PushNotification(int NotifID, string Short, string Pesan)
        {

            string Title = "3i-Wellario V. " + Home.VERSION;
            NotificationCompat.Builder builder = new NotificationCompat.Builder(this)
                                     .SetSmallIcon(Resource.Drawable.IconSmaller)
                                     .SetContentText(Short)
                                     .SetContentTitle(Title)
                                     .SetDefaults(-1)
                                     .SetStyle(new NotificationCompat.BigTextStyle().BigText(Pesan));
            var manager = (NotificationManager)GetSystemService(Context.NotificationService);
            manager.Notify(NotifID, builder.Build());
        }
        // StartForeground uses the same id 1001 that UpdateNotifikasi later targets, and the
        // pending intent opens MainActivity when the notification is tapped.
        private void addNotification()
        {
            var manager = (NotificationManager)GetSystemService(NotificationService);
            notification = new Notification(Resource.Drawable.IconSmaller, "3i-Wellario V. " + Home.VERSION);
            // From API 23 onward the pending intent is marked immutable; older versions pass no
            // flags.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                pendingIntent = PendingIntent.GetActivity(
                   this, 0,
                   new Intent(this, typeof(MainActivity)),
                   PendingIntentFlags.Immutable);
            }
            else
            {
                pendingIntent = PendingIntent.GetActivity(
                   this, 0,
                   new Intent(this, typeof(MainActivity)), 0);
            }
            
            //Set the latest event information and pending intent in case the user clicks on the notification, the information displays for the user.
            #pragma warning disable CS0618 // Type or member is obsolete
            notification.SetLatestEventInfo(this, "3i-Wellario", "Connecting ...", pendingIntent);
            #pragma warning restore CS0618 // Type or member is obsolete

            //Finally we start the service in the foreground.
            StartForeground(1001, notification);
        }

        // Returns a new empty list on every call.
        public List<string> GetData()
        {
            return new List<string>();
        }
    }

    /// <summary>
    /// Gives bound clients direct access to the running service instance.
    /// </summary>
    public class AppServiceBinder : Binder
    {
        AppService service;

        public AppServiceBinder(AppService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Returns the same instance that was passed to the constructor.
        /// </summary>
        public AppService GetStockService()
        {
            return service;
        }
    }
}
