using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alsanor.Futurama;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;
using Alsanor.Services.Identity;
using TMPro;
using Xunit;

namespace Alsanor.Tests
{
	public class IdentityServiceTests : IDisposable
	{
		private readonly string _dir = Directory.CreateTempSubdirectory("passbook").FullName;

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>A sign-in source that answers at once, with a passport or with Nothing.</summary>
		private class Provider : IIdentityProvider
		{
			public readonly List<string> Log;
			private readonly bool _succeeds;

			public Provider(string id, bool succeeds, List<string> log)
			{
				Id = id;
				_succeeds = succeeds;
				Log = log;
			}

			public string Id { get; }

			public void Authenticate(AuthenticationResultHandler resultHandler)
			{
				Log.Add("auth " + Id);
				resultHandler(_succeeds
					? Maybe.Just(new Identity { IdentityProvider = this, Passport = new Passport { ProviderId = Id, UserId = "u-" + Id } })
					: Maybe.Nothing<Identity>());
			}
		}

		/// <summary>Keeps each identity in the passbook; with a conflict, the primary asks for a decision first.</summary>
		private class StateProvider : IStateProvider
		{
			public readonly List<string> Log;
			public bool Conflict;

			public StateProvider(List<string> log)
			{
				Log = log;
			}

			public Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociatePrimaryIdentity(PassBook passbook, Identity identity)
			{
				return new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() =>
				{
					Log.Add("primary " + identity.Passport.ProviderId);
					if (!Conflict)
					{
						passbook.Add(identity.Passport);
						return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityVerified);
					}
					var newPassport = new Passport { ProviderId = identity.Passport.ProviderId, UserId = "other" };
					return Either.Failure<IdentityResult, IdentityConflictWithContinuation>(new IdentityConflictWithContinuation(
						ConflictType.OldIdStateVsNewIdState,
						decision => new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() =>
						{
							passbook.Add(decision ? newPassport : identity.Passport);
							return Either.Success<IdentityResult, IdentityConflictWithContinuation>(
								decision ? IdentityResult.IdentityChanged : IdentityResult.IdentityVerified);
						}),
						Maybe.Just(identity.Passport), newPassport, Maybe.Just("state-2")));
				});
			}

			public Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociateSecondaryIdentity(PassBook passbook, Identity identity)
			{
				return new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() =>
				{
					lock (Log)
					{
						Log.Add("secondary " + identity.Passport.ProviderId);
					}
					lock (passbook)
					{
						passbook.Add(identity.Passport);
					}
					return Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityVerified);
				});
			}
		}

		private static Either<IdentityResult, IdentityConflict> Next(Queue<Either<IdentityResult, IdentityConflict>> results, SemaphoreSlim arrived)
		{
			Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)), "no identity result");
			lock (results)
			{
				return results.Dequeue();
			}
		}

		[Fact]
		public void SignsInInOrderSkipsFailuresSavesPassbookAndResolvesConflicts()
		{
			var log = new List<string>();
			var state = new StateProvider(log);
			var results = new Queue<Either<IdentityResult, IdentityConflict>>();
			var arrived = new SemaphoreSlim(0);
			var service = new IdentityService(state, new PrimaryIdentityProvider(new Provider("main", true, log)),
				new List<IIdentityProvider> { new Provider("broken", false, log), new Provider("second", true, log) },
				result =>
				{
					lock (results)
					{
						results.Enqueue(result);
					}
					arrived.Release();
				}, _dir);

			service.ValidateIdentities();
			var first = Next(results, arrived);

			Assert.True(first.IsSuccess());
			Assert.Equal(IdentityResult.IdentityVerified, first.From(r => r, c => IdentityResult.NoPrimaryIdentity));
			Assert.Equal(new[] { "auth main", "auth broken", "auth second", "primary main", "secondary second" }, log);
			var saved = PassBook.LoadPassbook(_dir).RunSynchronously();
			Assert.Equal("u-main", saved.GetIdentityOf("main").ValueOr(null).UserId);
			Assert.Equal("u-second", saved.GetIdentityOf("second").ValueOr(null).UserId);
			Assert.Null(saved.GetIdentityOf("broken").ValueOr(null));

			state.Conflict = true;
			service.ValidateIdentities();
			var conflict = Next(results, arrived).From(r => null, c => c);
			Assert.Equal(ConflictType.OldIdStateVsNewIdState, conflict.ConflictType);
			Assert.Equal("state-2", conflict.NewStateId.ValueOr(null));

			conflict.ContinueWith(conflict.NewPassport);
			var resolved = Next(results, arrived);
			Assert.Equal(IdentityResult.IdentityChanged, resolved.From(r => r, c => IdentityResult.NoPrimaryIdentity));
			Assert.Equal("other", PassBook.LoadPassbook(_dir).RunSynchronously().GetIdentityOf("main").ValueOr(null).UserId);
		}

		[Fact]
		public void MissingOrBrokenPassbookYieldsAnEmptyOne()
		{
			Assert.Empty(PassBook.LoadPassbook(_dir).RunSynchronously().Identities);
			File.WriteAllText(Path.Combine(_dir, "Alsanor.Identity.Passbook.json"), "{ \"Identities\": [ broken");
			Assert.Empty(PassBook.LoadPassbook(_dir).RunSynchronously().Identities);
		}

		[Fact]
		public void InterruptedAtomicWriteIsRecovered()
		{
			string path = Path.Combine(_dir, "Alsanor.Identity.Passbook.json");
			var book = new PassBook();
			book.Add(new Passport { ProviderId = "main", UserId = "old" });
			PassBook.SavePassbook(book, _dir).RunSynchronously();

			// A write that completed its ".new" file but was cut off before the rename wins on load;
			// a half-written ".tmp" file is dropped.
			File.WriteAllText(path + ".new", File.ReadAllText(path).Replace("old", "new"));
			File.WriteAllText(path + ".tmp", "{ half");

			Assert.Equal("new", PassBook.LoadPassbook(_dir).RunSynchronously().GetIdentityOf("main").ValueOr(null).UserId);
			Assert.False(File.Exists(path + ".tmp"));
			Assert.False(File.Exists(path + ".new"));
		}
	}

	/// <summary>
	/// The account-conflict screen, through IdentityConflictMediator on a mediated conflict screen: the other account's
	/// level fetched after the player kept this account is ignored, and a switch to the other account that does not
	/// change the account ends the loading screen it started, so the screen takes input again.
	/// </summary>
	public class IdentityConflictScreenTests
	{
		[Fact]
		public void ConflictDataArrivingAfterKeepingIsIgnoredAndAFailedSwitchEndsTheLoadingScreen()
		{
			var app = HeadlessApp.Start(0);
			MetaApp.WireLoadingScreen(app);
			// The sign-in service as BindServices binds it: it is handed the mediator's callbacks and asked to fetch
			// the other account's level.
			var social = Recorder<ISocialIdentityService>.Create();
			app.Bind<ISocialIdentityService>().ToValue(social);
			Func<string, object> lastSet = name => ((Recorder<ISocialIdentityService>)(object)social).calls.Last(call => call.name == name).args[0];
			var uiState = app.GetInstance<IUIState>();
			var uiFlow = app.GetInstance<IUIFlow>();
			Action frames = () =>
			{
				for (int i = 0; i < 6; i++)
				{
					UnityEngine.PlayerLoop.RunFrame(1f);
				}
			};
			// A conflict as the sign-in library hands it to the game: the new passport belongs to another account with
			// a saved state; the state provider answers a switch with an account it could not verify, which the sign-in
			// service passes on to the game.
			Func<IdentityConflict> conflict = () => new IdentityConflict(new IdentityConflictWithContinuation(ConflictType.OldIdStateVsNewIdState,
				decision => new Async<Either<IdentityResult, IdentityConflictWithContinuation>>(() => Either.Success<IdentityResult, IdentityConflictWithContinuation>(IdentityResult.IdentityUnverified)),
				Maybe.Just(new Passport { ProviderId = "main", UserId = "u-1", UserName = "John Doe" }),
				new Passport { ProviderId = "main", UserId = "u-2", UserName = "Jane Doe" }, Maybe.Just("state-2")),
				result => Unit.Default);
			// The conflict screen as the UI root makes it from its prefab (the headless root makes none): a managed view
			// with show and hide animations whose portrait layout is the conflict view; it is mediated, then the world
			// map's event shows it, and past its show animation it takes input.
			Func<IdentityConflictView> showScreen = () =>
			{
				var layout = new UnityEngine.GameObject("Layout");
				layout.AddComponent<UnityEngine.RectTransform>();
				var prefab = layout.AddComponent<IdentityConflictView>();
				Func<TextMeshProUGUI> label = () =>
				{
					var text = new UnityEngine.GameObject("Label");
					text.transform.SetParent(layout.transform, false);
					return text.AddComponent<TextMeshProUGUI>();
				};
				prefab.titleLabel = label();
				prefab.infoLabel = label();
				prefab.chooseCurrentLabel = label();
				prefab.chooseNewLabel = label();
				var screen = new UnityEngine.GameObject("IdentityConflict");
				screen.AddComponent<UnityEngine.RectTransform>();
				screen.AddComponent<UnityEngine.Animator>();
				var managed = screen.AddComponent<ManagedView>();
				managed._portraitScreen = prefab;
				managed.viewId = "Prefabs/UI/IdentityConflict";
				app.GetInstance<Strange.Mediators.MediateViewSignal>().Dispatch(managed);
				app.GetInstance<ManagedViewEventSignal>().Dispatch("!ResolveIdentityConflict");
				frames();
				return (IdentityConflictView)managed.currentView;
			};

			uiState.identityConflict.identityConflict = conflict();
			var view = showScreen();
			Assert.Equal("Background>IdentityConflict", uiFlow.screenStack);
			Assert.Equal("state-2", lastSet("FetchIdConflictData"));
			// The player keeps this account, and the screen starts its hide animation.
			view.OnChooseCurrentId();
			Assert.Equal("Background", uiFlow.screenStack);
			// The other account's level arrives while the screen is still going: with the choice made there is no
			// conflict left to show it for, and it is ignored.
			((Action<IdConflictData>)lastSet("set_idConflictDataAvailable"))(new IdConflictData { newIdGlobalLevelIndex = 12 });
			frames();

			// A new conflict: the player switches to the other account, and the loading screen holds input.
			uiState.identityConflict.identityConflict = conflict();
			view = showScreen();
			view.OnChooseNewId();
			frames();
			Assert.True(app.GetInstance<IUITransitionState>().transitionsActive);
			// The sign-in service reports the switch's result on the main thread: the account did not change.
			((Action<IdentityResult>)lastSet("set_conflictResolutionComplete"))(IdentityResult.IdentityUnverified);
			frames();
			Assert.False(app.GetInstance<IUITransitionState>().transitionsActive);
			// The screen takes input again; with the conflict used up, a tap leads to the world map.
			view.OnChooseCurrentId();
			Assert.Equal("WorldMap|AppHUD", uiFlow.screenStack);
		}
	}
}
