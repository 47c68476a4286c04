/*
 * Queues asset bundle load requests and runs them through a phase state machine that UpdatePhase
 * polls. Load fills downloadAssets and enters Start, which sets a concurrency cap of 20 and moves
 * straight to Download. Each update, UpdateLoadTask turns queued params into coroutine tasks while
 * under the cap and steps the oldest task, within a time budget. Failed loads are requeued and
 * lower the cap, and a request with no auto-retries left switches to NetworkError, which waits for
 * in-flight downloads, opens the error and resumes Download once it closes. The phase becomes
 * Finished when nothing is queued, downloading or pending as a task.
 */
namespace AssetBundleResource {
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    
    public class ABRLoad : ABRBase {
        /// <summary>
        /// Pending requests, in order; failed requests are enqueued again at the back.
        /// </summary>
        protected readonly Queue< LoadParam > downloadAssets = new Queue< LoadParam >();
        /// <summary>
        /// Started coroutines; only the front one is advanced, so tasks progress one at a time in
        /// start order.
        /// </summary>
        protected readonly Queue< IEnumerator > downloadTasks = new Queue< IEnumerator >();

        public ABRLoad() {
        }
        
        protected override bool IsFinished() {
            return this.phase == Phase.Finished;
        }
        
        protected override void ChangePhase( Phase phase ) {
            // Re-entering the current phase does nothing; because Start chains directly into
            // Download, UpdatePhase never sees Start.
            if ( this.phase == phase ) {
                return;
            }
            
            this.phase = phase;
            
            switch ( this.phase ) {
            case Phase.Idle:
                break;
            case Phase.Start:
                this.multiDownloadMax = 20;
                
                ChangePhase( Phase.Download );
                break;
            case Phase.Download:
                break;
            case Phase.NetworkError:
                break;
            case Phase.Retry:
                break;
            case Phase.Complete:
                break;
            case Phase.Finished:
                break;
            }
        }
        
        protected override void UpdatePhase() {
            switch ( this.phase ) {
            case Phase.Idle:
                break;
            case Phase.Start:
                break;
            case Phase.Download:
                UpdateLoadTask();
                break;
            case Phase.NetworkError:
                UpdateLoadTask();
                
                // The error opens only after the manager's in-flight downloads have drained to
                // zero.
                if ( ABRManager.downloadingWWWs.Count <= 0 ) {
                    OpenNetworkError();

                    ChangePhase( Phase.Retry );
                }
                break;
            case Phase.Retry:
                // Stays in Retry while the error is open, then resumes with the requests that were
                // requeued on failure.
                if ( !isOpenedNetworkError ) {
                    ChangePhase( Phase.Download );
                }
                break;
            case Phase.Complete:
                break;
            case Phase.Finished:
                break;
            }
        }
        
        public override int GetAssetBundleRemains() {
            return ( this.downloadAssets.Count + this.downloadTasks.Count + ABRManager.downloadingWWWs.Count );
        }
        
        public void Load( List< LoadParam > loadParams ) {
            ABRManager.AttachOpenNetworkError ( () => OpenNetworkError() );
            ABRManager.AttachIsOpenedNetworkError ( () => IsOpenedNetworkError() );

            // Clearing both queues drops any work left from an earlier Load call.
            this.downloadAssets.Clear();
            this.downloadTasks.Clear();

            foreach ( var x in loadParams ) {
                this.downloadAssets.Enqueue( x );
            }

            // Total for this batch, fixed at the count queued here.
            this.assetBundleMax = this.downloadAssets.Count;

            this.ChangePhase( Phase.Start );
        }

        void UpdateLoadTask () {
            if ( this.phase != Phase.NetworkError ) {
                float limitTime = Time.realtimeSinceStartup + DATALOAD_TASK_LIMIT_TIME;

                while ( Time.realtimeSinceStartup < limitTime ) {
                    // A new task starts only while in-flight downloads plus queued tasks are below
                    // the cap; with a cap of 20, 15 downloads and 5 tasks, nothing starts.
                    if ( ABRManager.downloadingWWWs.Count + this.downloadTasks.Count < this.multiDownloadMax && this.downloadAssets.Count > 0 ) {
                        var loadParam = this.downloadAssets.Dequeue();

                        IEnumerator task = LoadAssetBundle( loadParam, ( o ) => {
                            if ( loadParam.callback != null ) {
                                loadParam.callback( SingleObject< ExternalData >.instance, o, null  );
                            }
                        }, ( x ) => {
                            // With auto_retry 2, failures leave 1, then 0, and the next failure at
                            // 0 raises NetworkError; every failure also requeues the request and
                            // lowers the cap.
                            if ( x.data.auto_retry <= 0 ) {
                                ChangePhase( Phase.NetworkError );
                            } else {
                                x.data.auto_retry = Mathf.Max( 0, x.data.auto_retry - 1 );
                            }

                            this.DecrementMultiDownloadMax();
                            this.downloadAssets.Enqueue( x );
                        });

                        if ( task != null ) {
                            this.downloadTasks.Enqueue( task );
                        } else {
                            this.DecrementMultiDownloadMax();
                            this.downloadAssets.Enqueue( loadParam );

                            break;
                        }
                    }

                    if ( this.downloadTasks.Count > 0 ) {
                        // MoveNext returning false means the coroutine has ended, so it leaves the
                        // queue.
                        if ( this.downloadTasks.Peek().MoveNext() == false ) {
                            this.downloadTasks.Dequeue();
                        }
                    }
                }
            }

            // Also checked during NetworkError, where the loop above is skipped entirely.
            if ( this.downloadAssets.Count == 0 && ABRManager.IsDownloading() == false && this.downloadTasks.Count == 0 ) {
                ChangePhase( Phase.Finished );
            }
        }

        IEnumerator LoadAssetBundle( LoadParam loadParam, System.Action< Object > succeeded, System.Action< LoadParam > failed ) {
            yield return SingleObject< ABRManager >.instance.StartCoroutine( SingleObject< ABRManager >.instance.LoadAssetBundle( loadParam.data, true, false, succeeded, ( name ) => {
                if ( failed != null ) {
                    failed( loadParam );
                }
            }));
        }
    }
}
